// Stand-in for the Unity engine (UnityEngine): the scene objects, components and transforms that the
// scripts use. Nothing is drawn; the stand-in only keeps the state the scripts read and write.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal virtual bool Alive {
			get { return !destroyed; }
		}

		/// <summary>
		/// Takes effect at the end of the frame; a GameObject goes with its children and components.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj) {
				Engine.toDestroy.Add (obj);
			}
		}

		/// <summary>
		/// Keeps the object's root GameObject through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) {
				go = ((Component)obj).gameObject;
			}
			if (go) {
				// For a child object this stub keeps its whole root. Unity only keeps root
				// objects, or components on them, and warns for a child.
				Engine.kept.Add (go.transform.root.gameObject);
			}
		}

		public static T[] FindObjectsOfType<T> () {
			return Engine.LiveObjects ().SelectMany (go => go.components.OfType<T> ()).ToArray ();
		}

		static bool IsNull (Object obj) {
			return ReferenceEquals (obj, null) || !obj.Alive;
		}

		public static bool operator == (Object a, Object b) {
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object obj) {
			return !IsNull (obj);
		}

		public override bool Equals (object other) {
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;
		/// <summary>
		/// This stub accepts any string as a tag, while Unity throws when a tag that is not defined
		/// in the project is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.Attach (this);
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			// Awake waits here for the next Engine.Frame, unlike Unity, which calls Awake inside
			// AddComponent when the object is active.
			T component = new T ();
			component.Attach (this);
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () {
			return transform.GetComponentInChildren<T> ();
		}

		/// <summary>
		/// Calls the method, of any visibility, on each enabled MonoBehaviour of the object; this is how
		/// the host delivers physics messages.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			if (!Alive || !activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
				if (behaviour.Alive && behaviour.enabled) {
					Engine.Invoke (behaviour, methodName, value);
				}
			}
		}

		public static GameObject Find (string name) {
			// Only an exact name matches here, while Unity also accepts a path of names separated
			// by slashes.
			return Engine.LiveObjects ().FirstOrDefault (go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.LiveObjects ().FirstOrDefault (go => go.tag == tag);
		}
	}

	public class Component : Object {
		GameObject owner;

		internal void Attach (GameObject go) {
			owner = go;
		}

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		internal override bool Alive {
			get { return !destroyed && owner.Alive; }
		}

		public T GetComponent<T> () {
			return owner.GetComponent<T> ();
		}

		/// <summary>
		/// The object itself first, then its active children depth-first.
		/// </summary>
		public T GetComponentInChildren<T> () {
			// The object itself is checked even when it is inactive or the component is disabled.
			// Unity returns a component only from an active object.
			T found = GetComponent<T> ();
			if (found != null) {
				return found;
			}
			foreach (Transform child in transform) {
				if (child.gameObject.activeInHierarchy) {
					found = child.GetComponentInChildren<T> ();
					if (found != null) {
						return found;
					}
				}
			}
			return default(T);
		}

		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.GetComponent<T> ();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.StartCoroutine (this, routine);
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	/// <summary>
	/// Position is the parent's position plus localPosition (no parent rotation or scale); rotation and
	/// localEulerAngles are one stored rotation.
	/// </summary>
	public class Transform : Component, IEnumerable {
		internal Transform parent;
		readonly List<Transform> children = new List<Transform> ();
		Vector3 euler;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3 (1f, 1f, 1f);

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler (euler.x, euler.y, euler.z); }
			set { euler = value.eulerAngles; }
		}

		public Vector3 localEulerAngles {
			get { return rotation.eulerAngles; }
			set { euler = value; }
		}

		internal Transform root {
			get { return parent == null ? this : parent.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// Host: makes this a child of the parent, keeping localPosition.
		/// </summary>
		public void SetParent (Transform newParent) {
			if (parent != null) {
				parent.children.Remove (this);
			}
			parent = newParent;
			if (parent != null) {
				parent.children.Add (this);
			}
		}

		public void Translate (Vector3 translation) {
			localPosition += translation;
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}
	}
}
