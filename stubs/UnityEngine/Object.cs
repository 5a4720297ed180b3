// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): no engine runs here; written from how the game's scripts use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object)other || other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Engine.Clone(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj)
				Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go)
				go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || !go.inScene)
					continue;
				// Only components are looked at, so FindObjectsOfType<GameObject>() gives an empty
				// array here, where Unity gives every active GameObject.
				foreach (Component c in go.components)
					if (c is T)
						found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool asset;
		internal bool keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Prefabs (assets) are kept out of the scene: never updated nor found.
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.asset; } }

		/// <summary>
		/// Unity sends OnDisable and OnEnable as an object goes inactive or active. This stub sends
		/// neither, only a first Awake when the object becomes active in the hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)(Component)c);
			if (activeInHierarchy && inScene)
				Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return c as T;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy)
				return null;
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
				found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Calls the named method, of any access, on each behaviour of this object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.Method(c.GetType(), methodName);
				if (m == null || !(c is MonoBehaviour) || c.destroyed)
					continue;
				received = true;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			// Unity logs a missing receiver as an error and goes on; this stub throws.
			if (!received && options == SendMessageOptions.RequireReceiver)
				throw new InvalidOperationException("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: setting it sends no OnEnable or OnDisable, as Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity refuses to start a coroutine on an inactive GameObject and logs an error. This
			// stub runs the first step anyway and drops the coroutine at the next coroutine pass
			// if the object is still inactive.
			Coroutine c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A coroutine resumes after what it yields: the next frame (null, 0), scaled seconds, the end
	// of the frame, a finished WWW, or a finished nested coroutine.
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object wait;
		int frame;
		float due;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Alive { get { return !done && owner && owner.gameObject.activeInHierarchy; } }

		internal bool Ready(bool endOfFrame)
		{
			if (!Alive || wait is WaitForEndOfFrame != endOfFrame)
				return false;
			if (wait is WaitForEndOfFrame)
				return true;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			return Time.frameCount > frame && Time.time >= due;
		}

		internal void Step()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			wait = routine.Current;
			frame = Time.frameCount;
			due = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0;
		}
	}
}
