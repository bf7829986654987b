// Stand-in for the game engine (UnityEngine): the object model, lifecycle, coroutines and frames
// that the scripts rely on, written from their calls. It renders nothing; Engine is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		public string name { get; set; }

		public int GetInstanceID() { return id; }

		internal Object copy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			return o;
		}

		/// <summary>Copies a GameObject with its children and components, field values included.</summary>
		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).clone(null, original.name + "(Clone)");
		}

		/// <summary>Takes effect at the end of the frame, as the engine does.</summary>
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			return Engine.objects.Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>(false).FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public RectTransform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			add(new RectTransform());
			Engine.objects.Add(this);
		}

		GameObject() { }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Calls the behaviour's Awake, as the engine does on adding it.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			add(c);
			Engine.call(c, "Awake");
			return c;
		}

		void add(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is RectTransform)
				transform = (RectTransform)c;
		}

		internal GameObject clone(Transform parent, string name)
		{
			GameObject g = new GameObject { name = name, activeSelf = activeSelf };
			foreach (Component c in components) {
				Component k = (Component)c.copy();
				g.add(k);
				if (k is Transform t)
					t.children = new List<Transform>();
				if (k is MonoBehaviour b)
					b.started = false;
			}
			g.transform.parent = parent;
			Engine.objects.Add(g);
			foreach (Transform child in transform)
				child.gameObject.clone(g.transform, child.name);
			foreach (Component c in g.components)
				Engine.call(c, "Awake");
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public void SetParent(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		public Transform Find(string n) { return children.Find(c => c.gameObject.name == n); }

		/// <summary>The direct children, as they are when the walk begins.</summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; Engine resumes it.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.resume(new Engine.Routine { owner = this, body = routine });
		}

		public void StopAllCoroutines()
		{
			Engine.routines.RemoveAll(r => r.owner == this);
		}
	}

	/// <summary>The host's side of the engine: frames, the scene it builds, and a reset for tests.</summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public double until;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Action> queued = new List<Action>();
		internal static double time;
		static int frameCount;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Builds the named scene when the scripts switch to it.</summary>
		public static Action<string> buildScene;

		/// <summary>
		/// One frame of the given length: Start, the host's input, Update, due coroutines, then the
		/// frame's destroys and scene switch.
		/// </summary>
		public static void Frame(float seconds, Action input = null)
		{
			frameCount++;
			time += seconds * Time.timeScale;
			List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>(false).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started)) {
				b.started = true;
				call(b, "Start");
			}
			List<Action> now = new List<Action>(queued);
			queued.Clear();
			if (input != null)
				now.Add(input);
			now.ForEach(safe);
			live.ForEach(b => call(b, "Update"));
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && r.frame < frameCount && (!(r.wait is WaitForSeconds) || time >= r.until)) {
					routines.Remove(r);
					resume(r);
				}
			foreach (GameObject g in doomed.ToList())
				destroy(g);
			doomed.Clear();
			Input.keysDown.Clear();
			Input.touches.Clear();
			SceneManager.switchScene();
		}

		/// <summary>Clears every object and the state of the stand-ins, for a test of its own.</summary>
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			queued.Clear();
			time = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.platform = RuntimePlatform.LinuxPlayer;
			SceneManager.reset();
			Advertisements.Advertisement.reset();
			Facebook.Unity.FB.reset();
			SA.Analytics.Google.Manager.Client.hits.Clear();
		}

		internal static void destroy(GameObject g)
		{
			foreach (Transform child in g.transform)
				destroy(child.gameObject);
			g.transform.parent = null;
			objects.Remove(g);
			routines.RemoveAll(r => r.owner.gameObject == g);
		}

		internal static void resume(Routine r)
		{
			if (r.wait is WWW w)
				w.wait();
			bool more = false;
			safe(() => more = r.body.MoveNext());
			if (!more || !objects.Contains(r.owner.gameObject))
				return;
			r.wait = r.body.Current;
			r.frame = frameCount;
			if (r.wait is WaitForSeconds s)
				r.until = time + s.seconds;
			routines.Add(r);
		}

		/// <summary>Calls a behaviour's own Awake, Start or Update, private or not, when it has one.</summary>
		internal static void call(Component c, string name)
		{
			(Type, string) key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = c is MonoBehaviour ? key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) : null;
			if (m != null)
				safe(() => m.Invoke(c, null));
		}

		/// <summary>An exception is logged and ends only what threw it, as the engine does.</summary>
		static void safe(Action a)
		{
			try {
				a();
			} catch (Exception e) {
				Debug.Log("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
			}
		}
	}
}
