// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): plain objects that the stand-in engine in Engine.cs runs. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// Destroyed at the end of the frame, as the engine does.
		public static void Destroy (Object obj)
		{
			if (!(obj is null)) {
				Engine.toDestroy.Add (obj);
			}
		}

		// Only prefabs registered in Resources are instantiated here.
		public static Object Instantiate (Object original)
		{
			return Engine.Build (((Prefab)original).build);
		}

		public static void DontDestroyOnLoad (Object target)
		{
		}

		// Active objects of the type, in creation order.
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Engine.components.FindAll (c => c is T && c.gameObject.activeInHierarchy).ConvertAll (c => (T)c).ToArray ();
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}
	}

	// A prefab is the function that builds it.
	class Prefab : Object
	{
		public Func<GameObject> build;
	}

	public class GameObject : Object
	{
		public Transform transform;
		public List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) {
				Engine.Propagate (this, value);
			}
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return null;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}

		// This object and its active children.
		public T[] GetComponentsInChildren<T> () where T : class
		{
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found) where T : class
		{
			foreach (Component c in t.gameObject.components) {
				if (c is T item) {
					found.Add (item);
				}
			}
			foreach (Transform child in t.children) {
				if (child.gameObject.activeSelf) {
					Collect (child, found);
				}
			}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value != isEnabled) {
					isEnabled = value;
					if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) {
						Engine.Send (mb, value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs at once to its first yield.
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return Engine.StartCoroutine (this, (IEnumerator)Engine.Send (this, methodName), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) {
				if (c.owner == this && c.name == methodName) {
					c.done = true;
				}
			}
		}

		// Calls the method by name after the given scaled seconds.
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Translation only: the world position is the parent's plus the local one.
	public class Transform : Component
	{
		public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;
		public List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (!(parentTransform is null)) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (!(value is null)) {
					value.children.Add (this);
				}
				position = world;
			}
		}

		public Transform FindChild (string name)
		{
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}
	}
}
