/*
 * Holds level definitions that are read from and written to JSON. Each level pairs an info part (a
 * message and a reward) with a value part (the goal type and target, a forbidden action, and a
 * time-limit type with its seconds). JsonToArrayList parses a JSON array through
 * MiniJsonExtensions and rebuilds each entry from nested dictionaries keyed by short names, and
 * ArrayListToJson does the reverse. Enums are stored as their integer values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelData {

	[System.Serializable]
	public class LevelInfo{
		public string message;
		public int reward;

		public Dictionary<string, object> ToDictionary() {
			return TypeToDictionary (this);
		}

		public static Dictionary<string, object> TypeToDictionary(LevelInfo info){
			
			Dictionary<string, object> data = new Dictionary<string, object> (2);

			data.Add("m", info.message);
			data.Add("r", info.reward);

			return data;
		}

		/// <summary>
		/// Passing each value through ToString and then int.Parse accepts whatever numeric type the
		/// JSON parser produced. A missing key throws KeyNotFoundException.
		/// </summary>
		public static LevelInfo DictionaryToType(Dictionary<string, object> dict) {
			
			return new LevelInfo() {
				message = dict["m"].ToString(),
				reward = int.Parse(dict["r"].ToString())
			};
		}
	}

	[System.Serializable]
	public class LevelValue{
		public LevelType levelType;
		public int levelTypeTarget;
		public Withouts without;
		public Withins within;
		public int withinTarget;

		public Dictionary<string, object> ToDictionary() {
			return TypeToDictionary (this);
		}


		public static Dictionary<string, object> TypeToDictionary(LevelValue value){

			Dictionary<string, object> data = new Dictionary<string, object> (2);

			data.Add("lt", (int)value.levelType);
			data.Add("ltt", value.levelTypeTarget);
			data.Add("wo", (int)value.without);
			data.Add("wn", (int)value.within);
			data.Add("wnt", value.withinTarget);

			return data;
		}

		public static LevelValue DictionaryToType(Dictionary<string, object> dict) {
			
			// Each enum field is cast from its stored integer with no range check.
			return new LevelValue() {
				levelType = (LevelType)(int.Parse (dict ["lt"].ToString())),
				levelTypeTarget = int.Parse(dict["ltt"].ToString()),
				without = (Withouts)(int.Parse (dict ["wo"].ToString())),
				within = (Withins)(int.Parse (dict ["wn"].ToString())),
				withinTarget = int.Parse(dict["wnt"].ToString())
			};
		}
	}

	public LevelInfo info;
	public LevelValue value;

	/// <summary>
	/// The action that resets the level's progress whenever it happens. It is stored under the key
	/// wo.
	/// </summary>
	public enum Withouts{
		None = 0,
		KillEnemy = 1,
		AvoidEnemy = 2,
		CollectLights = 3
	}

	/// <summary>
	/// Whether the level has a time limit. The limit's length in seconds comes from withinTarget.
	/// </summary>
	public enum Withins{
		None = 0,
		TimeLimit = 1
	}

	/// <summary>
	/// The goal that is compared against levelTypeTarget, which is a count, the seconds survived,
	/// or a score.
	/// </summary>
	public enum LevelType{
		KillEnemy = 0,
		AvoidEnemy = 1,
		CollectLights = 2,
		Survive = 3,
		MakeScore = 4
	}

	public Dictionary<string, object> ToDictionary() {
		return TypeToDictionary (this);
	}

	public static Dictionary<string, object> TypeToDictionary(LevelData data){

		Dictionary<string, object> dataDictionary = new Dictionary<string, object> (2);

		dataDictionary.Add ("i", data.info.ToDictionary());
		dataDictionary.Add ("v", data.value.ToDictionary());

		return dataDictionary;
	}

	/// <summary>
	/// Expects the keys i and v to hold nested dictionaries. Any other value makes the cast throw
	/// InvalidCastException.
	/// </summary>
	public static LevelData DictionaryToType(Dictionary<string, object> dict) {

		return new LevelData () {
			info = LevelInfo.DictionaryToType((Dictionary<string, object>)dict["i"]),
			value = LevelValue.DictionaryToType((Dictionary<string, object>)dict["v"])
		};
	}

	public static string ArrayListToJson(List<LevelData> levels){
		List<object> list = new List<object> (levels.Count);

		for (int i = 0; i < levels.Count; i++) {
			list.Add(levels[i].ToDictionary());
		}

		return MiniJsonExtensions.toJson(list);
	}

	/// <summary>
	/// Each array element must be an object with i and v. For example,
	/// [{"i":{"m":"Hi","r":10},"v":{"lt":0,"ltt":5,"wo":0,"wn":1,"wnt":60}}] is one KillEnemy level
	/// that needs 5 kills within 60 seconds.
	/// </summary>
	public static List<LevelData> JsonToArrayList(string json){
		List<object> data = MiniJsonExtensions.arrayListFromJson (json);
		List<LevelData> list = new List<LevelData>(data.Count);

		for (int i = 0; i < data.Count; i++) {
			list.Add (DictionaryToType ((Dictionary<string, object>)(data[i])));
		}

		return list;
	}
}
