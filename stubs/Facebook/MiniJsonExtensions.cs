// Stand-in for the Facebook SDK for Unity's MiniJSON helpers: parsing hands on to
// System.Text.Json; values are Dictionary<string,object>, List<object>, string, long, double, bool, null.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJsonExtensions {
	public static Dictionary<string, object> DictionaryFromJson(this string json) {
		return Parse(json) as Dictionary<string, object>;
	}

	public static List<object> arrayListFromJson(this string json) {
		return Parse(json) as List<object>;
	}

	public static string toJson(this object obj) {
		MemoryStream stream = new MemoryStream();
		JsonWriterOptions options = new JsonWriterOptions();
		options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
		using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) {
			Write(writer, obj);
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private static object Parse(string json) {
		if (json == null) {
			return null;
		}
		try {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return Convert(document.RootElement);
			}
		}
		catch (JsonException) {
			return null;
		}
	}

	private static object Convert(JsonElement element) {
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (JsonProperty property in element.EnumerateObject()) {
				dict[property.Name] = Convert(property.Value);
			}
			return dict;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach (JsonElement item in element.EnumerateArray()) {
				list.Add(Convert(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			long integral;
			if (element.TryGetInt64(out integral)) {
				return integral;
			}
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	private static void Write(Utf8JsonWriter writer, object obj) {
		if (obj == null) {
			writer.WriteNullValue();
		}
		else if (obj is string) {
			writer.WriteStringValue((string)obj);
		}
		else if (obj is bool) {
			writer.WriteBooleanValue((bool)obj);
		}
		else if (obj is int) {
			writer.WriteNumberValue((int)obj);
		}
		else if (obj is long) {
			writer.WriteNumberValue((long)obj);
		}
		else if (obj is float) {
			writer.WriteNumberValue((float)obj);
		}
		else if (obj is double) {
			writer.WriteNumberValue((double)obj);
		}
		else if (obj is IDictionary) {
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)obj) {
				writer.WritePropertyName(entry.Key.ToString());
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (obj is IList) {
			writer.WriteStartArray();
			foreach (object item in (IList)obj) {
				Write(writer, item);
			}
			writer.WriteEndArray();
		}
		else {
			// Anything else is written as its text.
			writer.WriteStringValue(obj.ToString());
		}
	}
}
