// The host's part: creates GameMain as the engine does from its scene, steps frames, reads typed commands.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		string data = args.Length > 1 && args[0] == "--data" ? args[1] : Environment.GetEnvironmentVariable("BRILETRO_DATA") ?? "playerdata";
		EngineLoop.DataFolder = Path.GetFullPath(data);
		var gameMainType = Type.GetType("Briletro.GameMain, Briletro");
		if (gameMainType == null) { Console.WriteLine("Briletro.GameMain is not in the build"); return 1; }
		new GameObject("GameMain").AddComponent(gameMainType);
		Console.WriteLine("ready; commands: frames N | click PATH | type PATH TEXT | tree | quit");

		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try
			{
				switch (words[0])
				{
					case "frames":
						int n = words.Length > 1 ? int.Parse(words[1]) : 1;
						for (int i = 0; i < n && !EngineLoop.QuitRequested; i++) EngineLoop.Step(FrameTime);
						Console.WriteLine("frame " + Time.frameCount);
						break;
					case "click": Click(Target(words)); break;
					case "type": TypeInto(Target(words), words.Length > 2 ? words[2] : ""); break;
					case "tree": foreach (var root in EngineLoop.RootObjects) Print(root.transform, 0); break;
					case "quit": EngineLoop.QuitRequested = true; break;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		EngineLoop.SendToAll("OnApplicationQuit");
		return 0;
	}

	static GameObject Target(string[] words)
	{
		var go = words.Length > 1 ? GameObject.Find(words[1]) : null;
		if (go == null) throw new ArgumentException("no active object at " + (words.Length > 1 ? words[1] : "(no path)"));
		return go;
	}

	// As the event system after a hit: each event goes to the handlers of the nearest object up the hierarchy that has one.
	static void Click(GameObject go)
	{
		var ctor = typeof(PointerEventData).GetConstructor(new[] { typeof(EventSystem) });
		var data = ctor != null ? (PointerEventData)ctor.Invoke(new object[] { UnityEngine.Object.FindObjectOfType<EventSystem>() }) : (PointerEventData)Activator.CreateInstance(typeof(PointerEventData), true);
		int down = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
		int up = Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
		int click = Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
		// A Button of the stand-in that takes no click events still answers with its onClick.
		var button = go.GetComponent<UnityEngine.UI.Button>();
		if (button != null && !(button is IPointerClickHandler) && button.isActiveAndEnabled) { Invoke(Member(button, "onClick"), "Invoke"); click++; }
		Console.WriteLine("clicked " + go.name + " (down " + down + ", up " + up + ", click " + click + ")");
	}

	static int Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
	{
		for (var t = go.transform; t != null; t = t.parent)
		{
			int count = 0;
			foreach (var h in t.gameObject.GetComponents<T>())
			{
				if (h is Behaviour b && !b.isActiveAndEnabled) continue;
				call(h);
				count++;
			}
			if (count > 0) return count;
		}
		return 0;
	}

	static void TypeInto(GameObject go, string text)
	{
		var field = go.GetComponent<UnityEngine.UI.InputField>();
		if (field == null) throw new ArgumentException(go.name + " has no InputField");
		field.GetType().GetProperty("text").SetValue(field, text);
		Invoke(Member(field, "onEndEdit"), "Invoke", text);
		Console.WriteLine("typed into " + go.name);
	}

	static object Member(object o, string name)
	{
		var t = o.GetType();
		return t.GetProperty(name)?.GetValue(o) ?? t.GetField(name)?.GetValue(o);
	}
	static void Invoke(object target, string method, params object[] args)
	{
		if (target != null) target.GetType().GetMethod(method, Array.ConvertAll(args, a => a.GetType()))?.Invoke(target, args);
	}

	static void Print(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf) return;
		string line = new string(' ', depth * 2) + t.name;
		foreach (var text in t.GetComponents<UnityEngine.UI.Text>())
			line += " \"" + (text.GetType().GetProperty("text")?.GetValue(text) as string ?? "").Replace("\n", "\\n") + "\"";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
	}
}
