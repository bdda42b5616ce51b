// Stand-in for the Unity engine, not the engine: the objects and components that the scripts call,
// and the frame loop that calls them. A driver builds a scene in code, then calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A copy of the object, its children and components, named "…(Clone)".
		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be copied here; passing a component throws
			// InvalidCastException, whereas Unity copies the component's whole object. The copy's
			// scripts get Awake on the next Step, not during the call as in Unity.
			var copy = ((GameObject)original).Copy (null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// The components of type T on active objects.
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// Only the flag changes: no OnEnable or OnDisable is sent, unlike in Unity.
			active = value;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			// Awake runs at the next Step, not inside AddComponent as in Unity, so fields set
			// right after this call are already in place when Awake reads them.
			return (T)Attach (new T ());
		}

		Component Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour behaviour)
				Engine.behaviours.Add (behaviour);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public bool CompareTag (string other)
		{
			return tag == other;
		}

		// Active objects only.
		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject Copy (Transform parent)
		{
			var copy = new GameObject (name) { tag = tag, active = active };
			copy.components.Clear ();
			foreach (var component in components) {
				var clone = component.Clone ();
				if (clone is MonoBehaviour behaviour)
					behaviour.awoken = behaviour.started = false;
				if (clone is Transform t) {
					t.parent = null;
					t.children = new List<Transform> ();
					copy.transform = t;
				}
				copy.Attach (clone);
			}
			copy.transform.SetParent (parent);
			foreach (var child in transform.children)
				child.gameObject.Copy (copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		// Itself, then its children.
		public T GetComponentInChildren<T> () where T : Component
		{
			return GetComponent<T> () ?? transform.children.Select (c => c.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public bool CompareTag (string tag)
		{
			return gameObject.CompareTag (tag);
		}

		internal Component Clone ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// This is a plain world position: moving a parent leaves its children where they were,
		/// unlike in Unity.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();

		public Transform parent { get; internal set; }

		public void SetParent (Transform newParent)
		{
			if (parent != null)
				parent.children.Remove (this);
			parent = newParent;
			if (parent != null)
				parent.children.Add (this);
		}

		// Direct children, inactive ones too.
		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Run (this, routine);
		}

		public void InvokeRepeating (string method, float delay, float rate)
		{
			Engine.repeats.Add (new Engine.Repeat { owner = this, method = method, due = Engine.now + delay, rate = rate });
		}
	}

	/// <summary>
	/// The frame loop. Each Step: Awake on newly active objects, Start before a component's first
	/// Update, triggers, Update, InvokeRepeating calls, coroutines, then OnGUI. An exception is
	/// logged and the frame goes on.
	/// </summary>
	public static class Engine
	{
		internal class Repeat
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wake;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Repeat> repeats = new List<Repeat> ();
		static List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static float now;
		static int frame;

		// Clears the scene, as loading another scene does; statics of the scripts stay.
		public static void Load (string sceneName)
		{
			objects.Clear ();
			behaviours.Clear ();
			repeats.Clear ();
			routines.Clear ();
			touching.Clear ();
			now = 0;
			Application.loadedLevelName = sceneName;
		}

		public static void Step (float seconds)
		{
			frame++;
			now += seconds;
			Time.deltaTime = seconds;
			foreach (var b in Live ())
				if (!b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
				}
			foreach (var b in Live ())
				if (!b.started) {
					b.started = true;
					if (Send (b, "Start") is IEnumerator routine)
						Run (b, routine);
				}
			Triggers ();
			foreach (var b in Live ())
				if (b.started)
					Send (b, "Update");
			foreach (var r in repeats.ToList ())
				if (now >= r.due) {
					r.due += r.rate;
					Send (r.owner, r.method);
				}
			foreach (var r in routines.ToList ())
				if (!r.owner.gameObject.activeInHierarchy)
					routines.Remove (r);
				else if (r.frame < frame && now >= r.wake)
					Advance (r);
			GUI.drawn.Clear ();
			foreach (var b in Live ())
				Send (b, "OnGUI");
			Input.pressed = false;
		}

		public static void Steps (int count, float seconds)
		{
			for (int i = 0; i < count; i++)
				Step (seconds);
		}

		// A click on a UI button, as the event system makes it: nothing when hidden or off.
		public static void Click (UI.Button button)
		{
			if (!button.interactable || !button.gameObject.activeInHierarchy)
				return;
			foreach (var listener in button.onClick.listeners)
				Guard (listener.Method.Name, () => listener ());
		}

		internal static void Run (MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			routines.Add (routine);
			Advance (routine);
		}

		static void Advance (Routine r)
		{
			bool more = false;
			Guard (r.owner.GetType ().Name + " coroutine", () => more = r.steps.MoveNext ());
			if (!more) {
				routines.Remove (r);
				return;
			}
			r.frame = frame;
			r.wake = now + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		static List<MonoBehaviour> Live ()
		{
			return behaviours.Where (b => b.gameObject.activeInHierarchy).ToList ();
		}

		internal static IEnumerable<Collider> Colliders ()
		{
			return objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Collider> ()).Where (c => c != null && c.enabled);
		}

		static void Triggers ()
		{
			// Here one trigger in a pair is enough for trigger messages, whereas Unity also needs
			// a Rigidbody on one of the two colliders.
			var live = Colliders ().ToList ();
			var overlapping = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if ((live [i].isTrigger || live [j].isTrigger) && live [i].Overlaps (live [j]))
						overlapping.Add ((live [i], live [j]));
			foreach (var pair in touching.Where (p => !overlapping.Contains (p)).ToList ())
				Tell (pair, "OnTriggerExit");
			foreach (var pair in overlapping)
				Tell (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			touching = overlapping;
		}

		static void Tell ((Collider a, Collider b) pair, string message)
		{
			foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				Send (m, message, pair.b);
			foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				Send (m, message, pair.a);
		}

		static object Send (MonoBehaviour target, string name, params object[] args)
		{
			var key = (target.GetType (), name);
			if (!methods.TryGetValue (key, out var method))
				methods [key] = method = key.Item1.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object result = null;
			if (method != null)
				Guard (key.Item1.Name + "." + name, () => result = method.Invoke (target, args));
			return result;
		}

		static void Guard (string where, Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Debug.Log (cause.GetType ().Name + " in " + where + ": " + cause.Message);
			}
		}
	}
}
