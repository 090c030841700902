// Stand-in for Unity's object model: objects, the transform tree and components.
// The scene is not written: Transform.Find makes a missing child on first look-up.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool Dead => destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
			return aNull || bNull ? aNull == bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object other) => other is Object o ? this == o : other is null && Dead;
		public override int GetHashCode () => base.GetHashCode ();

		public static void Destroy (Object obj)
		{
			// Only a GameObject is destroyed, and at once; Unity destroys components too and
			// delays destruction until the end of the frame.
			if (obj is GameObject g && !g.destroyed) {
				g.transform.SetParent (null);
				GameObject.scene.Remove (g);
				g.Kill ();
			}
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = Clone (original as GameObject, original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone as T;
		}

		public static T Instantiate<T> (T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			GameObject clone = Clone (original as GameObject, original.name + "(Clone)");
			clone.transform.SetParent (parent, instantiateInWorldSpace);
			return clone as T;
		}

		static GameObject Clone (GameObject original, string name)
		{
			// Components are not copied; Unity's clone carries every component of the original.
			GameObject clone = new GameObject (name) { tag = original.tag };
			clone.SetActive (original.activeSelf);
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.rotation = original.transform.rotation;
			foreach (Transform child in original.transform.children)
				Clone (child.gameObject, child.name).transform.SetParent (clone.transform, false);
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject> ();   // root objects

		public string tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			// Every object gets a RectTransform here; in Unity only UI objects have one.
			transform = new RectTransform { gameObject = this };
			scene.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public bool CompareTag (string value) => tag == value;

		internal void Kill ()
		{
			destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.Kill ();
		}

		// The scene would have held the component: a missing one is added.
		public T GetComponent<T> () where T : Component => TryGetComponent (out T c) ? c : AddComponent<T> ();

		public bool TryGetComponent<T> (out T component) where T : Component
		{
			component = transform as T ?? components.OfType<T> ().FirstOrDefault ();
			return component is not null;
		}

		public T AddComponent<T> () where T : Component
		{
			T c = (T)Activator.CreateInstance (typeof (T));
			c.gameObject = this;
			components.Add (c);
			(c as MonoBehaviour)?.Awaken ();
			return c;
		}

		/// <summary>
		/// A message that no behaviour handles passes silently; Unity's default logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				b.Call (methodName, value);
		}

		/// <summary>
		/// Only root objects are searched; Unity's Find searches every active object in the scene.
		/// </summary>
		public static GameObject Find (string name) => scene.FirstOrDefault (g => g.name == name && g.activeSelf);

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			IEnumerable<GameObject> Tree (GameObject g) => new[] { g }.Concat (g.transform.children.SelectMany (c => Tree (c.gameObject)));
			return scene.SelectMany (Tree).Where (g => g.activeInHierarchy && g.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool Dead => gameObject.Dead;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public bool CompareTag (string tag) => gameObject.CompareTag (tag);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		public Vector3 position {
			// World position ignores the parents' rotation and scale, which Unity applies.
			get => parent is null ? localPosition : parent.position + localPosition;
			set => localPosition = parent is null ? value : value - parent.position;
		}

		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parent is null)
				GameObject.scene.Remove (gameObject);
			else
				parent.children.Remove (this);
			parent = p;
			if (p is null)
				GameObject.scene.Add (gameObject);
			else
				p.children.Add (this);
			if (worldPositionStays)
				position = world;
		}

		// Stands in for the scene: a child that is not there yet is made on first look-up.
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = t.children.FirstOrDefault (c => c.name == part);
				if (next is null) {
					next = new GameObject (part).transform;
					next.SetParent (t, false);
				}
				t = next;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
