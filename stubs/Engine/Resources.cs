// Stand-in for the game engine's assets and storage (UnityEngine): Resources with the view loader, PlayerPrefs, JsonUtility, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using MiniJSON;

namespace UnityEngine
{
	// Files under the resources root (env GAME_RESOURCES, else "Resources" beside the program):
	// .json/.txt give a TextAsset, .view a GameObject template, anything else a blank asset of the asked type.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			// Assets are cached by path alone, and the first matching file by sorted name wins. A
			// later Load of that path with another type gives the cached object only if it is of
			// that type, else null. Unity looks for an asset of the asked type at the path.
			if (!cache.TryGetValue(path, out var o))
			{
				string root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				string full = Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "Resources") : root, path);
				string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
				if (file == null)
					return null;
				string ext = Path.GetExtension(file);
				if (ext == ".json" || ext == ".txt")
					o = new TextAsset { text = File.ReadAllText(file), name = name };
				else if (ext == ".view")
					o = ViewLoader.Load(File.ReadAllText(file), file);
				else if (type.IsAbstract)
					return null;
				else
					o = (Object)Activator.CreateInstance(type, true);
				o.name ??= name;
				cache[path] = o;
			}
			return type.IsInstanceOfType(o) ? o : null;
		}
	}

	// Builds a template tree from a view file; member values are set once the whole tree exists, so "@A/B" references resolve within the view.
	class ViewLoader
	{
		static Dictionary<string, Type> types;
		GameObject root;
		readonly List<(Component, Dictionary<string, object>)> sets = new List<(Component, Dictionary<string, object>)>();
		string file;

		public static GameObject Load(string json, string file)
		{
			if (!(Json.Deserialize(json) is Dictionary<string, object> d))
				throw new FormatException("View " + file + " is not a JSON object");
			var v = new ViewLoader { file = file };
			v.Build(d, null);
			foreach (var (c, values) in v.sets)
				foreach (var kv in values)
					if (kv.Key != "type")
						try
						{
							v.Set(c, kv.Key, kv.Value);
						}
						catch (Exception e)
						{
							Debug.LogError("View " + file + ": cannot set " + c.GetType().Name + "." + kv.Key + ": " + e.Message);
						}
			return v.root;
		}

		void Build(Dictionary<string, object> d, Transform parent)
		{
			var go = new GameObject((string)d["name"], true);
			root ??= go;
			if (parent != null)
				go.transform.SetParentRaw(parent);
			var t = go.transform;
			if (d.TryGetValue("active", out var a))
				go.active = (bool)a;
			if (d.TryGetValue("pos", out var p))
				t.localPosition = (Vector3)Convert(p, typeof(Vector3));
			if (d.TryGetValue("scale", out var s))
				t.localScale = (Vector3)Convert(s, typeof(Vector3));
			if (d.TryGetValue("rot", out var r))
				t.localEulerAngles = (Vector3)Convert(r, typeof(Vector3));
			if (d.TryGetValue("components", out var cs))
				foreach (var c in (List<object>)cs)
				{
					var values = c as Dictionary<string, object>;
					var type = FindType(values != null ? (string)values["type"] : (string)c);
					if (type == null)
						Debug.LogError("View " + file + ": unknown component " + (values != null ? values["type"] : c));
					else if (values != null)
						sets.Add((go.AddComponent(type), values));
					else
						go.AddComponent(type);
				}
			if (d.TryGetValue("children", out var ch))
				foreach (var c in (List<object>)ch)
					Build((Dictionary<string, object>)c, t);
		}

		// Component types by simple name, from the engine and every loaded assembly that uses it.
		static Type FindType(string name)
		{
			if (types == null || !types.ContainsKey(name))
			{
				try
				{
					Assembly.Load("Assembly-CSharp");
				}
				catch (Exception)
				{
				}
				types = new Dictionary<string, Type>();
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
					if (asm == typeof(Component).Assembly || asm.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine"))
						foreach (var t in asm.GetTypes())
							if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
								types[t.Name] = t;
			}
			return types.TryGetValue(name, out var type) ? type : null;
		}

		void Set(Component c, string key, object value)
		{
			var type = c.GetType();
			for (var t = type; t != null; t = t.BaseType)
			{
				var f = t.GetField(key, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
				{
					f.SetValue(c, Convert(value, f.FieldType));
					return;
				}
			}
			var p = type.GetProperties().FirstOrDefault(x => x.Name == key && x.SetMethod != null && x.SetMethod.IsPublic);
			if (p != null)
				p.SetValue(c, Convert(value, p.PropertyType));
			else
				Debug.LogError("View " + file + ": " + type.Name + " has no member " + key);
		}

		object Convert(object v, Type t)
		{
			if (v is string s && s.StartsWith("@") && t != typeof(string))
				return Reference(s, t);
			if (v is List<object> l)
			{
				if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
				{
					var f = l.Select(x => System.Convert.ToSingle(x, CultureInfo.InvariantCulture)).ToArray();
					if (t == typeof(Color))
						return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
					var v3 = new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
					return t == typeof(Vector2) ? (object)(Vector2)v3 : v3;
				}
				var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var list = t.IsArray ? Array.CreateInstance(e, l.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < l.Count; i++)
					if (t.IsArray)
						list[i] = Convert(l[i], e);
					else
						list.Add(Convert(l[i], e));
				return list;
			}
			if (v == null || t.IsInstanceOfType(v))
				return v;
			if (t.IsEnum)
				return v is string n ? Enum.Parse(t, n, true) : Enum.ToObject(t, System.Convert.ToInt64(v));
			return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		// "@A/B" is the object at A/B below the view's root ("@" the root), as the asked type;
		// "@A/B:Type.Method" an EventDelegate calling Method on that object's Type component.
		object Reference(string s, Type t)
		{
			int colon = s.IndexOf(':');
			string path = (colon < 0 ? s : s.Substring(0, colon)).Substring(1);
			var tr = path == "" ? root.transform : root.transform.Find(path);
			object found = null;
			if (tr != null && colon >= 0 && t == typeof(EventDelegate))
			{
				string call = s.Substring(colon + 1);
				int dot = call.LastIndexOf('.');
				var type = FindType(call.Substring(0, Math.Max(dot, 0)));
				string method = call.Substring(dot + 1);
				if (type != null && tr.gameObject.GetComponent(type) is MonoBehaviour target && SceneRunner.Method(type, method, typeof(GameObject)) != null)
					found = new EventDelegate(target, method);
			}
			else if (tr != null)
				found = t == typeof(GameObject) ? tr.gameObject : t == typeof(Transform) ? tr : (object)tr.gameObject.GetComponent(t);
			if (found == null)
				Debug.LogError("View " + file + ": cannot resolve " + s + " as " + t.Name);
			return found;
		}
	}

	// Kept in PlayerPrefs.json in the persistent data folder, written on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string file;

		static Dictionary<string, int> Values
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (f != file)
				{
					file = f;
					values = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(f)) : new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			// Each SetInt writes the whole file at once. Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting. Only int values exist here.
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	// Public fields only, as the engine's serializer does.
	public static class JsonUtility
	{
		/// <summary>
		/// System.Text.Json's IncludeFields picks up public fields only, so private fields marked
		/// SerializeField are left out here. Unity's JsonUtility writes and reads them.
		/// </summary>
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers = { info =>
				{
					for (int i = info.Properties.Count - 1; i >= 0; i--)
						if (info.Properties[i].AttributeProvider is PropertyInfo)
							info.Properties.RemoveAt(i);
				} }
			}
		};

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
		public void AddField(string name, int value) => AddField(name, value.ToString(CultureInfo.InvariantCulture));
	}

	// A GET, or a form-urlencoded POST when a form is given, running in the background; a coroutine yielding it waits until isDone.
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;

		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone => done;

		public WWW(string url, WWWForm form = null) => _ = Fetch(url, form);

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				var r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode)
					error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			done = true;
		}
	}
}
