// Stand-in for the game engine's core (UnityEngine): objects, game objects, components, transforms, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => this == o as Object;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object o) => SceneRunner.Destroy(o);
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object => SceneRunner.Instantiate(original, parent);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, sceneRoot;
		public int layer;
		public Transform transform { get; }

		// A script's new object is a scene root, as in the engine; templates and clones are made apart from the scene.
		public GameObject(string name) : this(name, true)
		{
			SceneRunner.AddRoot(this);
		}

		internal GameObject(string name, bool apart)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			SceneRunner.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in components)
				if (c is T t)
					l.Add(t);
			return l.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default;
		}

		public T[] GetComponentsInChildren<T>()
		{
			var l = new List<T>();
			Collect(l);
			return l.ToArray();
		}

		void Collect<T>(List<T> l)
		{
			if (!active)
				return;
			l.AddRange(GetComponents<T>());
			foreach (var ch in transform.children)
				ch.gameObject.Collect(l);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour m)
				SceneRunner.Sync(m);
			return c;
		}

		public void SendMessage(string method, object arg = null)
		{
			if (!activeInHierarchy)
				return;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour)
					SceneRunner.Call(c, method, arg);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public void SendMessage(string method, object arg = null) => go.SendMessage(method, arg);
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

		public Transform parent
		{
			get => _parent;
			set
			{
				// Keeps localPosition, so the world position moves with the new parent; Unity's
				// parent setter keeps the world position instead.
				SetParentRaw(value);
				SceneRunner.Refresh(gameObject);
			}
		}

		internal void SetParentRaw(Transform p)
		{
			bool inScene = SceneRunner.InScene(gameObject);
			if (_parent != null)
				_parent.children.Remove(this);
			else if (gameObject.sceneRoot)
				SceneRunner.RemoveRoot(gameObject);
			_parent = p;
			if (p != null)
				p.children.Add(this);
			else if (inScene)
				SceneRunner.AddRoot(gameObject);
		}

		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 position
		{
			// Rotation is ignored: only parent position and scale are applied, while Unity also
			// applies the parents' rotations.
			get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
			set
			{
				if (_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 d = value - _parent.position, s = _parent.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour m)
					SceneRunner.Sync(m);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) => SceneRunner.StartCoroutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class SerializeField : Attribute { }

	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// Discards min and max; Unity's attribute keeps them as fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
