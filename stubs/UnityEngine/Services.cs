// Stand-in for the game engine's web requests (WWW), Android bridge (no Java VM here), Social
// leaderboards (a local player) and reward-video ads (no inventory here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A real GET in the background: http and https through HttpClient, file:// from disk.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			text = string.Empty;
			task = Task.Run(async () =>
			{
				try
				{
					Uri uri = new Uri(url);
					if (uri.IsFile)
					{
						text = File.ReadAllText(uri.LocalPath);
						return;
					}
					HttpResponseMessage response = await client.GetAsync(uri);
					if (response.IsSuccessStatusCode)
						text = await response.Content.ReadAsStringAsync();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			});
		}

		public bool isDone { get { return task.IsCompleted; } }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			Debug.Log("AndroidJNI.AttachCurrentThread");
			return 0;
		}
	}

	// No Java VM: each call is logged and answers the type's default.
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + className + "." + methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			CallStatic(methodName, args);
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class LocalUser
	{
		public bool authenticated { get; internal set; }

		// The local player signs in at once.
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	public static class Social
	{
		static readonly Dictionary<string, long> best = new Dictionary<string, long>();
		public static LocalUser localUser { get; private set; }

		static Social()
		{
			Reset();
		}

		// Keeps the best score per board.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (!best.TryGetValue(board, out old) || score > old)
				best[board] = score;
			callback(localUser.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> pair in best)
				Console.WriteLine("Leaderboard " + pair.Key + ": " + pair.Value);
		}

		internal static void Reset()
		{
			best.Clear();
			localUser = new LocalUser();
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// No video inventory here: nothing is ready unless a test's own call makes a video ready.
	public static class Advertisement
	{
		static bool videoReady;

		public static void SetVideoReadyForTest(bool ready)
		{
			videoReady = ready;
		}

		public static bool IsReady(string placementId = null)
		{
			return videoReady;
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(videoReady ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
