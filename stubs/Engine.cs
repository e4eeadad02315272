// Stand-in for the Unity engine: objects, components, messages, frames and scenes.
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// The engine's null rule: a destroyed object equals null.
		static bool Dead (Object o) => (object)o == null || o.destroyed || o is Component c && c.gameObject.destroyed;
		public static bool operator == (Object a, Object b) => Dead (a) && Dead (b) || (object)a == b;
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => !Dead (o);
		public override string ToString () => name;

		// A deep copy placed in the scene; Awake and OnEnable run for its active behaviours.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy (original, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.Behaviours ())
				b.Wake ();
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent) {
			var copy = new GameObject (original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			copy.transform.SetParent (parent, false);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
				if (c is not Transform) {
					var clone = (Component)c.MemberwiseClone ();
					clone.gameObject = copy;
					if (clone is MonoBehaviour b)
						b.awoken = b.started = false;
					copy.components.Add (clone);
				}
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copy.transform);
			return copy;
		}

		public static T FindObjectOfType<T> () where T : Object => Engine.Components<T> ().FirstOrDefault ();

		/// <summary>
		/// Takes effect at once and sends only OnDisable, where Unity waits until the end of the
		/// frame and also calls OnDestroy.
		/// </summary>
		public static void Destroy (GameObject obj) {
			foreach (MonoBehaviour b in obj.Behaviours ())
				b.Send ("OnDisable");
			obj.transform.SetParent (null, false);
			foreach (GameObject g in obj.Tree ().ToList ()) {
				g.destroyed = true;
				Engine.objects.Remove (g);
			}
		}
	}

	public sealed class GameObject : Object {
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		internal bool inScene;
		internal List<Component> components = new ();

		public GameObject (string name) : this (name, true) { }

		internal GameObject (string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			transform = AddComponent<Transform> ();
			if (inScene)
				Engine.objects.Add (this);
		}

		internal bool live => inScene && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.live);
		internal IEnumerable<GameObject> Tree () => transform.children.SelectMany (c => c.gameObject.Tree ()).Prepend (this);
		internal List<MonoBehaviour> Behaviours () => Tree ().Where (g => g.live).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();

		public void SetActive (bool value) {
			if (activeSelf == value)
				return;
			List<MonoBehaviour> before = Behaviours ();
			activeSelf = value;
			foreach (MonoBehaviour b in value ? Behaviours () : before)
				if (value)
					b.Wake ();
				else
					b.Send ("OnDisable");
		}

		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			if (c is MonoBehaviour b && live)
				b.Wake ();
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		/// <summary>
		/// Inactive objects are searched too, where Unity's call without an argument skips them.
		/// </summary>
		public T GetComponentInChildren<T> () => Tree ().SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		public bool CompareTag (string tag) => this.tag == tag;

		// Calls the method of that name on each behaviour of this object.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				received |= b.Send (methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage (string methodName, SendMessageOptions options) => SendMessage (methodName, null, options);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag (string tag) => gameObject.CompareTag (tag);
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		internal bool Send (string message, object value = null) {
			MethodInfo m = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
			return m != null;
		}

		internal void Wake () {
			if (!awoken) {
				awoken = true;
				Send ("Awake");
			}
			Send ("OnEnable");
		}
	}

	public class ScriptableObject : Object { }

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new ();

		public Transform parent => _parent;

		public void SetParent (Transform p, bool worldPositionStays = true) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			_parent?.children.Remove (this);
			_parent = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		/// <summary>
		/// No scale enters here, since this Transform has none, unlike Unity's with its localScale.
		/// </summary>
		public Vector3 position {
			get => _parent == null ? localPosition : _parent.TransformPoint (localPosition);
			set => localPosition = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation {
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Transform root => _parent == null ? this : _parent.root;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 TransformPoint (Vector3 p) => position + rotation * p;
	}

	/// <summary>
	/// The host's side of the engine: the scene's objects, the build settings and the frame loop.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new ();
		internal static string pending;
		/// The scenes the host can build, by name (the build settings).
		public static Dictionary<string, Action> scenes = new ();
		public static string scene;

		// Unloads the current scene (OnDisable, then destroyed) and builds the named one.
		public static void Load (string name) {
			foreach (GameObject g in objects.ToList ())
				if (g.transform.parent == null)
					Object.Destroy (g);
			scene = name;
			scenes [name] ();
		}

		// One frame: Starts, Updates, LateUpdates, then a pending scene load.
		public static void RunFrame () {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live ())
				if (!b.started && b.gameObject.live) {
					b.started = true;
					b.Send ("Start");
				}
			// No FixedUpdate or physics step runs, unlike Unity, so a Rigidbody's velocity moves
			// nothing by itself.
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Live ())
					if (b.started && b.gameObject.live)
						b.Send (message);
			if (pending != null) {
				string name = pending;
				pending = null;
				Load (name);
			}
		}

		static List<MonoBehaviour> Live () => Components<MonoBehaviour> ().ToList ();

		// The components of the scene's active objects.
		internal static IEnumerable<T> Components<T> () => objects.Where (g => g.live).SelectMany (g => g.components).OfType<T> ();
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// Takes effect at the end of the frame.
		public static void LoadScene (string sceneName) {
			if (Engine.scenes.ContainsKey (sceneName))
				Engine.pending = sceneName;
			else
				Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}
	}
}
