// Stand-in for the game engine's services (UnityEngine): time, input, screen, camera, application, logging, IMGUI, rendering, colliders, audio.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime => 0.02f;
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>
		/// No touches ever exist in this stub, unlike Unity on touch devices.
		/// </summary>
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => default;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft, AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 1240 here, unlike Unity, which reports the actual screen or
		/// window.
		/// </summary>
		public static int width => 960;
		public static int height => 1240;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	// Orthographic, one world unit from the centre to the top of the screen.
	public class Camera : Behaviour
	{
		static float Unit => 2f / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Screen.width / 2f) * Unit, (p.y - Screen.height / 2f) * Unit, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var d = p - transform.position;
			return new Vector3(d.x / Unit + Screen.width / 2f, d.y / Unit + Screen.height / 2f, d.z);
		}
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese }

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;

		/// <summary>
		/// Comes from GAME_DATA_PATH or a Data folder beside the program, created on each read,
		/// unlike Unity's per-platform path.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(AppContext.BaseDirectory, "Data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;

		/// <summary>
		/// Any culture other than Chinese or Japanese gives English here, unlike Unity, which has
		/// values for many more languages.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string n = CultureInfo.CurrentUICulture.Name;
				if (n == "zh-TW" || n.StartsWith("zh-Hant"))
					return SystemLanguage.ChineseTraditional;
				if (n == "zh-CN" || n.StartsWith("zh-Hans"))
					return SystemLanguage.ChineseSimplified;
				if (n.StartsWith("zh"))
					return SystemLanguage.Chinese;
				return n.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		/// <summary>
		/// Only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => Write(message, LogType.Log);
		public static void LogWarning(object message) => Write(message, LogType.Warning);
		public static void LogError(object message) => Write(message, LogType.Error);
		public static void LogException(Exception e) => Write(e, LogType.Exception);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

		// Every message goes to standard error and to the registered log callback.
		static void Write(object message, LogType type)
		{
			var e = message as Exception;
			string text = e != null ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null";
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + (e != null ? e.ToString() : text));
			try
			{
				Application.logCallback?.Invoke(text, e?.StackTrace ?? "", type);
			}
			catch (Exception x)
			{
				Console.Error.WriteLine("Log callback failed: " + x);
			}
		}
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Immediate-mode GUI: what OnGUI draws in the current frame is recorded in `drawn`.
	public static class GUI
	{
		public static readonly List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();

		public static void Label(Rect position, string text, GUIStyle style = null) => drawn.Add(("Label", position, text));

		/// <summary>
		/// Returns the value it was given, so a toggle never changes here, unlike Unity, where a
		/// click flips it.
		/// </summary>
		public static bool Toggle(Rect position, bool value, string text)
		{
			drawn.Add(("Toggle", position, text));
			return value;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
		public void SetColor(string property, Color value) => colors[property] = value;
	}

	public class Renderer : Component
	{
		Material mat;

		public Material material { get => mat ??= new Material(); set => mat = value; }
	}

	// An object takes clicks when it has an enabled collider.
	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
	}

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	// Plays nothing: each play is logged with the clip's name and the volume.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Log(clip, volume);
		}

		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Log(clip, volume * volumeScale);

		static void Log(AudioClip clip, float volume)
		{
			if (clip != null)
				Debug.Log("Audio play " + clip.name + " volume " + volume.ToString(CultureInfo.InvariantCulture));
		}
	}
}
