// Stand-in for the game engine's runtime services: Time, Input, Screen, Application, Resources,
// Debug and PlayerPrefs, driven by the host through StandIn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int captureFramerate;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = 0;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
			captureFramerate = 0;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the host feeds is seen during the next frame only.
	public static class Input
	{
		internal static readonly List<Touch> nextTouches = new List<Touch>();
		internal static readonly List<KeyCode> nextKeysUp = new List<KeyCode>();
		internal static bool nextMouseDown, nextMouseUp;
		internal static Vector3 nextMousePosition;
		static Touch[] currentTouches = new Touch[0];
		static KeyCode[] keysUp = new KeyCode[0];
		static bool mouseDown, mouseUp;

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyUp(KeyCode key) { return Array.IndexOf(keysUp, key) >= 0; }

		internal static void NextFrame()
		{
			currentTouches = nextTouches.ToArray();
			keysUp = nextKeysUp.ToArray();
			mouseDown = nextMouseDown;
			mouseUp = nextMouseUp;
			mousePosition = nextMousePosition;
			nextTouches.Clear();
			nextKeysUp.Clear();
			nextMouseDown = nextMouseUp = false;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class Application
	{
		internal static string resourcesPath, data, persistent;

		public static string dataPath { get { return data; } }
		public static string persistentDataPath { get { return persistent; } }
		public static int loadedLevel { get; internal set; }

		// No licence here: the check stays in force.
		public static bool HasProLicense()
		{
			return false;
		}

		public static void LoadLevel(string name)
		{
			SceneManager.pending = name;
		}

		public static void LoadLevel(int index)
		{
			SceneManager.pending = SceneManager.names[index];
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, null);
		}

		// A GameObject path answers the prefab registered under it; a text asset is read from the
		// game's Resources folder (Files/Levels -> Files/Levels.json).
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab) && (type == null || type == typeof(GameObject)))
				return prefab;
			if (type == null || type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".json", ".txt", ".bytes" })
				{
					string file = Path.Combine(Application.resourcesPath, path + ext);
					if (File.Exists(file))
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				}
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	// Values live in memory and are written to a file under persistentDataPath by Save; a new
	// process reads them back.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
		}

		internal static void Reset()
		{
			values = null;
		}
	}

	// The host's own driving calls (not engine API), used only by host/ and tests/.
	public static class StandIn
	{
		static StandIn()
		{
			SetFolders(Path.Combine(AppContext.BaseDirectory, "Resources"), AppContext.BaseDirectory, Path.Combine(AppContext.BaseDirectory, "PersistentData"));
			Reset();
		}

		// Exceptions thrown by the scripts during frames (logged, and the frame went on).
		public static List<Exception> errors { get { return Engine.errors; } }

		// The screen buffer (row by row from the bottom), and a hook that draws into it after the
		// cameras have cleared it.
		public static Color[] screen { get { return Engine.screen; } }
		public static Action onRender { set { Engine.onRender = value; } }

		public static void Frame(float seconds)
		{
			Engine.Frame(seconds);
		}

		// Registers a scene, in build order, as the code that creates its objects.
		public static void RegisterScene(string name, Action build)
		{
			SceneManager.names.Add(name);
			SceneManager.builders.Add(build);
		}

		// A new prefab: kept out of the scene, answered by Resources.Load under path (if given).
		public static GameObject Prefab(string path, string name = null)
		{
			GameObject go = new GameObject(name ?? Path.GetFileName(path));
			go.asset = true;
			if (path != null)
				Engine.prefabs[path] = go;
			return go;
		}

		public static void Touch(Vector2 position, TouchPhase phase)
		{
			Input.nextTouches.Add(new Touch { position = position, phase = phase });
		}

		public static void Mouse(Vector2 position, bool down)
		{
			Input.nextMousePosition = position;
			if (down)
				Input.nextMouseDown = true;
			else
				Input.nextMouseUp = true;
		}

		public static void KeyUp(KeyCode key)
		{
			Input.nextKeysUp.Add(key);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
			Engine.screen = new Color[width * height];
		}

		public static void SetFolders(string resources, string data, string persistent)
		{
			Application.resourcesPath = resources;
			Application.data = data;
			Application.persistent = persistent;
			PlayerPrefs.Reset();
		}

		// Forgets every object, scene, prefab, timer and input, and sets the default screen, as a
		// fresh start of the player.
		public static void Reset()
		{
			Engine.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.NextFrame();
			Input.NextFrame();
			PlayerPrefs.Reset();
			RenderTexture.active = null;
			Social.Reset();
			Application.loadedLevel = -1;
			SetScreen(960, 640);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// The scenes in build order; a load asked for during a frame happens at its end.
	public static class SceneManager
	{
		internal static readonly List<string> names = new List<string>();
		internal static readonly List<Action> builders = new List<Action>();
		internal static string pending;

		internal static void LoadPending()
		{
			if (pending == null)
				return;
			int index = names.IndexOf(pending);
			pending = null;
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.transform.parent == null && go.inScene && !go.keep)
					Engine.DestroyNow(go);
			Application.loadedLevel = index;
			builders[index]();
		}

		internal static void Reset()
		{
			names.Clear();
			builders.Clear();
			pending = null;
		}
	}
}
