// Stand-in for the engine's player: loads the start view, runs frames and turns text commands into taps, typing and waiting.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public class Host
{
	bool running;

	// Instantiates the start view (Resources "Main") and runs its first frame; server, if given, replaces the game server's address.
	public void Start(string server = null)
	{
		var view = Resources.Load<GameObject>("Main");
		if (view == null)
			throw new InvalidOperationException("No start view Resources/Main.view");
		if (!string.IsNullOrEmpty(server))
		{
			var ci = view.GetComponentInChildren<CorutineInstance>();
			ci.host = server.TrimEnd('/');
			ci.ipcheckURL = ci.host + "/ipcheck.json";
		}
		SceneRunner.LoadScene(view);
		SceneRunner.RunFrame();
		running = true;
	}

	// Runs one command line and then a frame; returns what the command prints ("" if nothing).
	public string Run(string command)
	{
		string[] parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return "";
		string verb = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "";
		if (verb == "quit")
		{
			Quit();
			return "";
		}
		string output = Execute(verb, arg);
		SceneRunner.RunFrame();
		return output;
	}

	string Execute(string verb, string arg)
	{
		switch (verb)
		{
			case "click":
			case "press":
			case "release":
				var go = Find(arg, out string error);
				if (go == null)
					return error;
				var hit = verb == "click" ? UICamera.Click(go) : verb == "press" ? UICamera.Press(go) : UICamera.Release(go);
				return hit == null ? "error: nothing at " + arg + " takes clicks\n" : "";
			case "type":
				int space = arg.IndexOf(' ');
				var box = Find(space < 0 ? arg : arg.Substring(0, space), out error);
				if (box == null)
					return error;
				var input = box.GetComponent<UIInput>();
				if (input == null)
					return "error: no UIInput at " + arg + "\n";
				input.value = space < 0 ? "" : arg.Substring(space + 1);
				return "";
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
					return "error: wait needs seconds\n";
				var clock = Stopwatch.StartNew();
				while (clock.Elapsed.TotalSeconds < seconds)
				{
					Thread.Sleep(16);
					SceneRunner.RunFrame();
				}
				return "";
			case "show":
				var sb = new StringBuilder();
				if (arg == "")
					foreach (var r in SceneRunner.Roots.ToArray())
						Show(r.transform, 0, sb);
				else if (Find(arg, out error) is GameObject top)
					Show(top.transform, 0, sb);
				else
					return error;
				return sb.ToString();
			default:
				return "error: unknown command " + verb + "\n";
		}
	}

	// PATH#N picks the N-th (from 0, in tree order) of several objects at PATH, such as copied rows.
	static GameObject Find(string path, out string error)
	{
		int hash = path.LastIndexOf('#'), n = -1;
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
			path = path.Substring(0, hash);
		List<GameObject> found = SceneRunner.FindAll(path);
		error = found.Count == 0 || n >= found.Count ? "error: no active object " + path + "\n"
			: "error: " + path + " is ambiguous: " + string.Join(", ", found.Select(SceneRunner.PathOf)) + "\n";
		return n >= 0 ? (n < found.Count ? found[n] : null) : found.Count == 1 ? found[0] : null;
	}

	// One line per active object: indented name, then "label text" or [sprite name].
	static void Show(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf)
			return;
		sb.Append(' ', depth * 2).Append(t.name);
		var label = t.GetComponent<UILabel>();
		if (label != null)
			sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		var sprite = t.GetComponent<UISprite>();
		if (sprite != null)
			sb.Append(" [").Append(sprite.spriteName).Append(']');
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), depth + 1, sb);
	}

	// The application quits: OnApplicationQuit (the game saves), then the scene is emptied for a new Start.
	public void Quit()
	{
		if (running)
			SceneRunner.Quit();
		running = false;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("RANK_SERVER");
		int i = Array.IndexOf(args, "--server");
		if (i >= 0 && i + 1 < args.Length)
			server = args[i + 1];
		var host = new Host();
		host.Start(server);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(host.Run(line));
		host.Quit();
	}
}
