// Stand-in for the Facebook SDK for Unity: FB signs a local player in at once, keeps posted
// scores, answers app requests with a friend list set by the host or a test, and prints feed posts.
using System;
using System.Collections.Generic;

public static class FB {
	// The local player and the friends the stand-in answers app requests with (set by a host or test).
	public static List<string> friends = new List<string>();
	public static string userId = "100000000000001";
	public static string userName = "Local Player";

	private static bool isLoggedIn;
	// Kept scores by user id: the name the score was posted under and the score.
	private static Dictionary<string, KeyValuePair<string, long>> scores = new Dictionary<string, KeyValuePair<string, long>>();

	public static string AppId { get { return "000000000000000"; } }

	public static bool IsLoggedIn { get { return isLoggedIn; } }

	public static void Reset() {
		isLoggedIn = false;
		friends = new List<string>();
		scores.Clear();
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null) {
		isLoggedIn = true;
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer.Add("is_logged_in", true);
		answer.Add("user_id", userId);
		Answer(callback, MiniJsonExtensions.toJson(answer), null);
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null) {
		if (!isLoggedIn) {
			Answer(callback, null, "Not logged in");
			return;
		}
		if (method == Facebook.HttpMethod.POST && query == "/me/scores") {
			string scoreText;
			long score;
			if (formData == null || !formData.TryGetValue("score", out scoreText) || !long.TryParse(scoreText, out score)) {
				Answer(callback, null, "Missing or bad score");
				return;
			}
			scores[userId] = new KeyValuePair<string, long>(userName, score);
			Answer(callback, "{\"success\":true}", null);
		}
		else if (method == Facebook.HttpMethod.GET && query == "/" + AppId + "/scores") {
			List<KeyValuePair<string, KeyValuePair<string, long>>> kept = new List<KeyValuePair<string, KeyValuePair<string, long>>>(scores);
			// Highest score first, as a leaderboard reads.
			kept.Sort((a, b) => b.Value.Value.CompareTo(a.Value.Value));
			List<object> data = new List<object>();
			foreach (KeyValuePair<string, KeyValuePair<string, long>> entry in kept) {
				Dictionary<string, object> user = new Dictionary<string, object>();
				user.Add("id", entry.Key);
				user.Add("name", entry.Value.Key);
				Dictionary<string, object> row = new Dictionary<string, object>();
				row.Add("user", user);
				row.Add("score", entry.Value.Value);
				data.Add(row);
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer.Add("data", data);
			Answer(callback, MiniJsonExtensions.toJson(answer), null);
		}
		else {
			Answer(callback, null, "Unsupported query: " + method + " " + query);
		}
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null) {
		if (!isLoggedIn) {
			Answer(callback, null, "Not logged in");
			return;
		}
		List<object> ids = new List<object>();
		if (friends != null) {
			foreach (string id in friends) {
				if (maxRecipients.HasValue && ids.Count >= maxRecipients.Value) {
					break;
				}
				if (excludeIds != null && Array.IndexOf(excludeIds, id) >= 0) {
					continue;
				}
				ids.Add(id);
			}
		}
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer.Add("to", ids);
		Answer(callback, MiniJsonExtensions.toJson(answer), null);
	}

	// Feed has no callback, so a call made while logged out posts nothing.
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "") {
		if (!isLoggedIn) {
			return;
		}
		Console.Out.WriteLine("Facebook post by " + userName + (string.IsNullOrEmpty(toId) ? "" : " to " + toId) + ": "
			+ linkName + " | " + linkCaption + " | " + linkDescription + " | " + link + " | " + picture);
	}

	private static void Answer(Facebook.FacebookDelegate callback, string text, string error) {
		if (callback != null) {
			callback(new FBResult(text, error));
		}
	}
}
