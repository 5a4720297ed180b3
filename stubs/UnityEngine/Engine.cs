// Stand-in for the game engine's player loop: the live objects, cloning, destroying, scene
// loading and one frame at a time (Start, FixedUpdate, Update, coroutines and Invokes,
// LateUpdate, render, end of frame, destroys, level load).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<Exception> errors = new List<Exception>();
		internal static Color[] screen = new Color[0];
		internal static Action onRender;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedTime;

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
							m = candidate;
				methods[key] = m;
			}
			return m;
		}

		// Calls an engine message (Awake, Start, Update, ...) if the behaviour has it; an exception
		// is logged and kept, and the frame goes on, as in the engine.
		internal static void Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0)
				return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException);
			}
		}

		internal static void Fail(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken)
				return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				AwakeTree(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> Live(bool enabledOnly)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && (b.enabled || !enabledOnly) && b.gameObject.inScene && b.gameObject.activeInHierarchy)
					yield return b;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live(true))
				Call(b, message);
		}

		// Clones a GameObject with its children and components; every reference that pointed
		// inside the original now points at the clone's counterpart.
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			AwakeTree(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.parent = parent;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				if (n is MonoBehaviour)
					behaviours.Add((MonoBehaviour)n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Script fields are copied as the engine serialises them (public ones); the
					// engine's own components keep all their data.
					if (f.IsInitOnly || f.Name.Contains("k__BackingField") || !(f.IsPublic || engineType) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour))
						continue;
					// The copy's parent is set by CloneTree; the clone's top stays a root.
					if (f.DeclaringType == typeof(Transform) && f.Name == "parentTransform")
						continue;
					// Unity gives a clone its own copy of a serialised List, just as it does for
					// an array. Here only arrays are copied, by Remap, so a List field stays
					// shared between the original and the clone. A private field marked
					// SerializeField is also skipped here, though Unity copies it.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Transform)
			{
				Transform a = (Transform)from, b = (Transform)to;
				// The clone's top is a root: it takes the original's world pose, as in the engine.
				bool root = b.parent == null;
				b.localPosition = root ? a.position : a.localPosition;
				b.localRotation = root ? a.rotation : a.localRotation;
				b.localScale = root ? a.lossyScale : a.localScale;
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null) && map.ContainsKey(o))
				return map[o];
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (!(obj is Component) && go == null)
			{
				// An asset (a texture): it is simply gone.
				obj.destroyed = true;
				return;
			}
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform)
					return;
				if (c.gameObject.inScene && c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			DestroyTree(go);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			bool inScene = go.inScene;
			foreach (Component c in go.components.ToArray())
			{
				if (inScene && c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					Call(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void Frame(float seconds)
		{
			Time.unscaledDeltaTime = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : seconds;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.NextFrame();

			foreach (MonoBehaviour b in Live(true))
			{
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}

			float frameDelta = Time.deltaTime;
			fixedTime += frameDelta;
			Time.deltaTime = Time.fixedDeltaTime;
			// Unity caps the fixed steps one frame may run by Time.maximumDeltaTime. This loop has
			// no cap, so a long frame runs every step it owes.
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				foreach (GameObject go in objects.ToArray())
				{
					// Unlike Unity's 2D physics, a body here only moves by its velocity: there is
					// no gravity, drag, collision or rotation, and nothing but the scripts changes
					// the velocity.
					Rigidbody2D body = go.GetComponent<Rigidbody2D>();
					if (body != null && go.inScene && go.activeInHierarchy)
						go.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
				}
			}
			Time.deltaTime = frameDelta;

			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			Render();
			RunCoroutines(true);

			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			SceneManager.LoadPending();
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!i.owner)
				{
					invokes.Remove(i);
				}
				else if (i.due <= Time.time && invokes.Remove(i))
				{
					Call(i.owner, i.method);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			for (bool stepped = true; stepped; )
			{
				stepped = false;
				coroutines.RemoveAll(c => !c.Alive);
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (!c.Ready(endOfFrame))
						continue;
					stepped = true;
					try
					{
						c.Step();
					}
					catch (Exception e)
					{
						c.done = true;
						Fail(e);
					}
				}
			}
		}

		// Each camera fills its viewport rect of the screen buffer, or its target texture, with its
		// background colour; a renderer that comes into or leaves every camera's view is told so;
		// then OnDrawGizmos runs, as in the editor's scene view.
		static void Render()
		{
			List<Camera> cameras = new List<Camera>();
			foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			{
				if (cam.enabled)
				{
					cam.Render();
					cameras.Add(cam);
				}
			}
			foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
			{
				bool seen = cameras.Exists(cam => cam.Sees(r.gameObject));
				if (seen != r.visible)
				{
					r.visible = seen;
					foreach (Component c in r.gameObject.components.ToArray())
						Call(c, seen ? "OnBecameVisible" : "OnBecameInvisible");
				}
			}
			if (onRender != null)
				onRender();
			Broadcast("OnDrawGizmos");
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
					c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			prefabs.Clear();
			errors.Clear();
			onRender = null;
			fixedTime = 0;
		}
	}
}
