// Stand-in for the game engine's player loop: scene roots, life cycle messages, frames, coroutines, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneRunner
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> pending = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static float lastFrame;
		static double fixedAccount;

		public static IReadOnlyList<GameObject> Roots => roots;

		// Instantiates a view template as a scene root under its own name.
		public static GameObject LoadScene(GameObject view)
		{
			lastFrame = Time.realtimeSinceStartup;
			var go = Instantiate(view, null);
			go.name = view.name;
			return go;
		}

		// Runs one frame; deltaTime < 0 means the real time since the last frame (at most 1/3 s).
		public static void RunFrame(float deltaTime = -1)
		{
			float now = Time.realtimeSinceStartup;
			Time.deltaTime = deltaTime >= 0 ? deltaTime : Math.Min(now - lastFrame, 1f / 3);
			lastFrame = now;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			var live = new List<MonoBehaviour>();
			foreach (var r in roots.ToArray())
				CollectLive(r.transform, live);
			foreach (var m in live)
				if (m.live && !m.started)
				{
					m.started = true;
					Call(m, "Start");
				}
			Each(live, "Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.frame >= Time.frameCount)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (Ready(c))
					Step(c);
			}
			// The fixed steps below run after Update and the coroutines. Unity runs FixedUpdate
			// before Update within a frame.
			coroutines.RemoveAll(c => c.done);
			// FixedUpdate runs once per whole fixed step of game time elapsed.
			for (fixedAccount += Time.deltaTime; fixedAccount >= Time.fixedDeltaTime; fixedAccount -= Time.fixedDeltaTime)
				Each(live, "FixedUpdate");
			GUI.drawn.Clear();
			// OnGUI is called once per frame here. Unity calls it at least twice per frame, for
			// layout and repaint events, and again for each input event.
			Each(live, "OnGUI");
			while (pending.Count > 0)
			{
				var o = pending[0];
				pending.RemoveAt(0);
				Kill(o, true);
			}
		}

		// Sends OnApplicationQuit, destroys everything and resets the engine for a new start.
		public static void Quit()
		{
			var live = new List<MonoBehaviour>();
			foreach (var r in roots.ToArray())
				CollectLive(r.transform, live);
			Each(live, "OnApplicationQuit");
			foreach (var r in roots.ToArray())
				Kill(r, true);
			roots.Clear();
			pending.Clear();
			coroutines.Clear();
			fixedAccount = 0;
			GUI.drawn.Clear();
			Resources.cache.Clear();
			Application.logCallback = null;
			UICamera.currentCamera = null;
			Input.mousePosition = Vector3.zero;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
		}

		// Active objects whose path from a root is `path` or ends with "/" + path.
		public static List<GameObject> FindAll(string path)
		{
			var found = new List<GameObject>();
			foreach (var r in roots.ToArray())
				Match(r.transform, "", path, found);
			return found;
		}

		public static GameObject Find(string path)
		{
			var l = FindAll(path);
			return l.Count == 1 ? l[0] : null;
		}

		public static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

		static void Match(Transform t, string prefix, string path, List<GameObject> found)
		{
			if (!t.gameObject.activeSelf)
				return;
			string full = prefix + t.name;
			if (full == path || full.EndsWith("/" + path))
				found.Add(t.gameObject);
			foreach (var c in t.children.ToArray())
				Match(c, full + "/", path, found);
		}

		static void CollectLive(Transform t, List<MonoBehaviour> live)
		{
			if (!t.gameObject.active)
				return;
			foreach (var c in t.gameObject.components)
				if (c is MonoBehaviour m && m.live)
					live.Add(m);
			foreach (var ch in t.children)
				CollectLive(ch, live);
		}

		static void Each(List<MonoBehaviour> live, string method)
		{
			foreach (var m in live)
				if (m.live && (m.started || method == "OnApplicationQuit"))
					Call(m, method);
		}

		internal static void AddRoot(GameObject go)
		{
			go.sceneRoot = true;
			roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			go.sceneRoot = false;
			roots.Remove(go);
		}

		internal static bool InScene(GameObject go) => go.transform.root.gameObject.sceneRoot;

		// Brings the life cycle of every behaviour below go in line with its active and enabled state.
		internal static void Refresh(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour m)
					Sync(m);
			foreach (var ch in go.transform.children.ToArray())
				Refresh(ch.gameObject);
		}

		internal static void Sync(MonoBehaviour m)
		{
			var go = m.gameObject;
			if (m.destroyed || !InScene(go))
				return;
			if (!m.awoken && go.activeInHierarchy)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
			bool want = m.awoken && !m.destroyed && m.enabled && go.activeInHierarchy && InScene(go);
			if (want != m.live)
			{
				m.live = want;
				Call(m, want ? "OnEnable" : "OnDisable");
			}
		}

		// The first instance method of that name (private ones and base classes included) taking nothing, or one argument of type arg.
		internal static MethodInfo Method(Type type, string name, Type arg = null)
		{
			if (methods.TryGetValue((type, name, arg), out var found))
				return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var ps = mi.GetParameters();
					if (mi.Name == name && !mi.IsGenericMethodDefinition && (ps.Length == 0 || ps.Length == 1 && arg != null && ps[0].ParameterType.IsAssignableFrom(arg)))
					{
						found = mi;
						break;
					}
				}
			return methods[(type, name, arg)] = found;
		}

		// Calls a method by name, logging what it throws; an IEnumerator result of a MonoBehaviour is started as a coroutine.
		internal static object Call(object target, string name, object arg = null, Type argType = null)
		{
			var mi = Method(target.GetType(), name, argType ?? arg?.GetType());
			if (mi == null)
				return null;
			try
			{
				var r = mi.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target is MonoBehaviour m)
					m.StartCoroutine(e);
				return r;
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			Step(c);
			if (!c.done)
				coroutines.Add(c);
			return c;
		}

		static bool Ready(Coroutine c) => c.wait switch
		{
			WaitForSeconds _ => Time.time >= c.until,
			WWW w => w.isDone,
			Coroutine n => n.done,
			_ => true
		};

		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			try
			{
				while (c.stack.Count > 0)
				{
					var e = c.stack.Peek();
					if (!e.MoveNext())
					{
						c.stack.Pop();
						continue;
					}
					if (e.Current is IEnumerator inner)
					{
						c.stack.Push(inner);
						continue;
					}
					c.wait = e.Current;
					if (c.wait is WaitForSeconds w)
						c.until = Time.time + w.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			c.done = true;
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !o.destroyed && !pending.Contains(o))
				pending.Add(o);
		}

		static void Kill(Object o, bool detach)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (var c in go.components.ToArray())
					Kill(c, false);
				foreach (var ch in go.transform.children.ToArray())
					Kill(ch.gameObject, false);
				if (detach && go.transform._parent != null)
					go.transform._parent.children.Remove(go.transform);
				else if (detach)
					RemoveRoot(go);
			}
			else if (o is Component c)
			{
				if (c is Transform && detach)
					return;
				if (detach)
					c.gameObject.components.Remove(c);
				if (c is MonoBehaviour m)
				{
					if (m.live)
					{
						m.live = false;
						Call(m, "OnDisable");
					}
					if (m.awoken)
						Call(m, "OnDestroy");
				}
			}
			o.destroyed = true;
		}

		// Clones the whole tree of original (a GameObject or a component's object) and points references inside it at the clone.
		internal static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var clone = CloneTree(src, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			if (parent != null)
				clone.transform.SetParentRaw(parent);
			else
				AddRoot(clone);
			Refresh(clone);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true) { active = src.active, layer = src.layer };
			Transform s = src.transform, t = go.transform;
			t.localPosition = s.localPosition;
			t.localScale = s.localScale;
			t.localEulerAngles = s.localEulerAngles;
			map[src] = go;
			map[s] = t;
			foreach (var c in src.components)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(n);
					map[c] = n;
				}
			foreach (var ch in s.children)
				CloneTree(ch.gameObject, map).transform.SetParentRaw(t);
			return go;
		}

		// Copies what the engine would serialize: values, strings, object references, arrays and lists (as new instances).
		// Other reference fields keep the value the new instance's constructor gave them.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b)
				((Behaviour)to).on = b.on;
			// Private fields are copied even without SerializeField. Unity's Instantiate copies
			// only serialized fields, so in a Unity clone a plain private field starts from its
			// initializer instead of the original's value.
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Type ft = f.FieldType;
					object v = f.GetValue(from);
					if (f.IsDefined(typeof(NonSerializedAttribute)))
						continue;
					if (v is IList list && (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
					{
						var copy = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), list.Count) : (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < list.Count; i++)
							if (ft.IsArray)
								copy[i] = Map(list[i], map);
							else
								copy.Add(Map(list[i], map));
						f.SetValue(to, copy);
					}
					else if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft == typeof(AnimationCurve))
						f.SetValue(to, Map(v, map));
				}
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o && map.TryGetValue(o, out var n))
				return n;
			if (v is EventDelegate d)
				return d.Clone((MonoBehaviour)Map(d.target, map));
			return v;
		}
	}
}
