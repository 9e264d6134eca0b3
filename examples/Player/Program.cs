// The host's part: creates GameMain as the engine does from its scene, steps frames, reads typed commands.
// The tests (tests/Briletro.Tests/Play.cs) press, drag and type through the same public methods.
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
		StartServer();
		new GameObject("GameMain").AddComponent(gameMainType);
		Console.WriteLine("ready; commands: frames N | click PATH [AT] | drag PATH DX DY N [X Y] | type PATH TEXT | tree | quit");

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
						Step(words.Length > 1 ? int.Parse(words[1]) : 1);
						Console.WriteLine("frame " + Time.frameCount);
						break;
					case "click": Click(Target(words), words.Length > 2 ? (words[2].Contains('#') ? ByIndex(words[2]) : Find(words[2])) : null); break;
					case "drag": Drag(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
					case "type": TypeInto(Target(words), words.Length > 2 ? words[2] : ""); break;
					case "tree": { var roots = EngineLoop.RootObjects; for (int i = 0; i < roots.Length; i++) Print(roots[i].transform, 0, i); } break;
					case "quit": EngineLoop.QuitRequested = true; break;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		EngineLoop.SendToAll("OnApplicationQuit");
		// As the engine on quit: then the objects are destroyed (OnDestroy)
		foreach (var root in EngineLoop.RootObjects) UnityEngine.Object.DestroyImmediate(root);
		return 0;
	}

	// As the engine: one frame each 1/30 s of real time, so web and server replies arrive between frames.
	static void Step(int n)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 0; i < n && !EngineLoop.QuitRequested; i++)
		{
			EngineLoop.Step(FrameTime);
			int wait = (int)((i + 1) * FrameTime * 1000f - clock.ElapsedMilliseconds);
			if (wait > 0) System.Threading.Thread.Sleep(wait);
		}
	}

	// The server stand-in listens at the game config's game-server address (this machine), before the first frame; a second
	// player started beside a running one (the address taken) plays on that one's servers.
	public static void StartServer()
	{
		string address = null;
		var configType = Type.GetType("Briletro.GameConfigData, Briletro");
		if (configType != null) address = configType.GetMethod("GetGameServerHost").Invoke(Activator.CreateInstance(configType), null) as string;
		if (string.IsNullOrEmpty(address)) address = ConfigValue("101");
		try { GameServer.Server.Start(address); }
		catch (System.Net.Sockets.SocketException) { Console.WriteLine("game server at " + address + " (the running player's)"); return; }
		Console.WriteLine("game server at " + GameServer.Server.Address);
		// The web stand-in answers under the host of the config's platform-config address (its first web request).
		string web = new Uri(ConfigValue("9002")).GetLeftPart(UriPartial.Authority) + "/";
		GameServer.Web.Start(web);
		Console.WriteLine("web server at " + web);
	}

	public static string ConfigValue(string key)
	{
		foreach (var line in File.ReadAllLines(Path.Combine(EngineLoop.ResourcesFolder, "config", "game_config.txt")))
			if (line.StartsWith(key + "\t")) return line.Substring(key.Length + 1).Trim();
		return null;
	}

	static GameObject Target(string[] words)
	{
		var go = words.Length < 2 ? null : words[1].StartsWith("=") ? ByText(words[1].Substring(1)) : words[1].Contains('#') ? ByIndex(words[1]) : Find(words[1]);
		if (go == null) throw new ArgumentException("no active object at " + (words.Length > 1 ? words[1] : "(no path)"));
		return go;
	}

	// A path of child numbers as `tree` prints them ("#3/#0/#2": the root object numbered 3, its first child, that one's third).
	static GameObject ByIndex(string path)
	{
		Transform t = null;
		foreach (var part in path.Split('/'))
		{
			int i = int.Parse(part.TrimStart('#'));
			t = t == null ? EngineLoop.RootObjects[i].transform : t.GetChild(i);
		}
		return t.gameObject;
	}

	// "=TEXT": the active object showing TEXT, or where its button takes the click (a LegacyUI button's collider child), looked for up to two levels up;
	// among siblings the one under the text first, the last drawn (on top, as the event system's hit: a popup's parts lie side by
	// side, an alert's over the window it opened on); with within, only under it.
	public static GameObject ByText(string text, Transform within = null)
	{
		foreach (var t in within != null ? within.GetComponentsInChildren<UnityEngine.UI.Text>() : UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
		{
			if (!t.gameObject.activeInHierarchy || t.text != text) continue;
			for (var p = t.transform; p != null && p != t.transform.parent?.parent?.parent; p = p.parent)
			{
				if (p.GetComponent<IPointerClickHandler>() != null) return p.gameObject;
				Transform first = null, under = null;
				foreach (Transform c in p)
				{
					if (!c.gameObject.activeInHierarchy || c.GetComponent<IPointerClickHandler>() == null) continue;
					if (c is RectTransform r && r.rect.Contains((Vector2)r.InverseTransformPoint(t.transform.position))) under = c;
					first = first ?? c;
				}
				if (under != null) return under.gameObject;
				if (first != null) return first.gameObject;
			}
			return t.gameObject;
		}
		return null;
	}

	// As GameObject.Find; else PATH's first part is found anywhere and each later part among the active children
	// of the one before, a part NAME[N] being the N-th (from 0) active child of that name.
	static GameObject Find(string path)
	{
		if (!path.EndsWith("]")) { var go = GameObject.Find(path); if (go != null || path.IndexOf('/') < 0) return go; }
		int slash = path.LastIndexOf('/');
		var parent = slash > 0 ? Find(path.Substring(0, slash)) : null;
		if (parent == null) return null;
		string name = path.Substring(slash + 1);
		int n = 0, open = name.LastIndexOf('[');
		if (open > 0 && name.EndsWith("]")) { n = int.Parse(name.Substring(open + 1, name.Length - open - 2)); name = name.Substring(0, open); }
		foreach (Transform c in parent.transform)
			if (c.gameObject.activeInHierarchy && c.name == name && n-- == 0) return c.gameObject;
		return null;
	}

	// As the event system after a hit: each event goes to the handlers of the nearest object up the hierarchy that has one.
	// With AT (a field object), the pointer is at AT's point on the main camera's screen (a tap on a character through the touch panel);
	// AT on a canvas: its point on the screen of its canvas's camera (a tap on a gesture view's spot).
	public static void Click(GameObject go, GameObject at = null)
	{
		var data = Press(go);
		if (at != null) data.position = data.pressPosition = at.GetComponentInParent<Canvas>() != null ? Press(at).position : (Vector2)Camera.main.WorldToScreenPoint(at.transform.position);
		var down = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
		data.pointerPress = down ?? go;
		var up = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
		var click = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
		Console.WriteLine("clicked " + go.name + " (down " + Name(down) + ", up " + Name(up) + ", click " + Name(click) + ")");
	}
	static string Name(GameObject go) { return go != null ? go.name : "-"; }

	// "drag PATH DX DY N [X Y]": press on the object (at screen point X, Y if given), drag the pointer DX, DY screen pixels away and
	// hold it there N frames, then release.
	static void Drag(string[] words)
	{
		Drag(Target(words), words.Length > 6 ? new Vector2(float.Parse(words[5]), float.Parse(words[6])) : null, new Vector2(float.Parse(words[2]), float.Parse(words[3])), int.Parse(words[4]));
	}

	public static void Drag(GameObject go, Vector2? at, Vector2 delta, int frames)
	{
		var data = Press(go);
		if (at != null) data.position = data.pressPosition = at.Value;
		Vector2 to = data.pressPosition + delta;
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
		data.pointerDrag = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.beginDragHandler) ?? go;
		data.dragging = true;
		data.delta = to - data.position;
		data.position = to;
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.dragHandler);
		Step(frames);
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.endDragHandler);
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
		Console.WriteLine("dragged " + go.name + " to " + to + " (drag " + Name(data.pointerDrag) + ")");
	}

	// A pointer pressed on the object, as the event system makes it after a hit.
	static PointerEventData Press(GameObject go)
	{
		var data = new PointerEventData(EventSystem.current);
		// The hit is taken by the raycaster on the camera of the object's canvas (else the highest camera drawing its layer), at its screen point.
		var canvas = go.GetComponentInParent<Canvas>();
		// a nested canvas draws with its root canvas's camera
		while (canvas != null && !canvas.isRootCanvas) canvas = canvas.transform.parent.GetComponentInParent<Canvas>();
		BaseRaycaster module = null;
		foreach (var r in UnityEngine.Object.FindObjectsOfType<BaseRaycaster>())
		{
			var cam = r.eventCamera;
			if (!r.isActiveAndEnabled || cam == null) continue;
			if (canvas != null && canvas.worldCamera == cam) { module = r; break; }
			if ((cam.cullingMask & (1 << go.layer)) != 0 && (module == null || cam.depth > module.eventCamera.depth)) module = r;
		}
		Vector2 position = module != null ? (Vector2)module.eventCamera.WorldToScreenPoint(go.transform.position) : Vector2.zero;
		var hit = new RaycastResult { gameObject = go, module = module, screenPosition = position, worldPosition = go.transform.position };
		data.position = position;
		data.pressPosition = position;
		data.pointerCurrentRaycast = hit;
		data.pointerPressRaycast = hit;
		data.clickCount = 1;
		data.clickTime = Time.unscaledTime;
		return data;
	}

	static void TypeInto(GameObject go, string text)
	{
		var fields = go.GetComponents<UnityEngine.UI.InputField>();
		var field = fields.Length > 0 ? fields[0] : null;
		if (field == null)
		{
			// Return (the decide key) ends only text for the game's own text field; walking keys on the touch panel end without it.
			bool textField = Array.Exists(go.GetComponentsInChildren<MonoBehaviour>(), c => c.GetType().Name == "LegacyUITextField");
			TypeKeys(textField ? text + "\r" : text);
			Console.WriteLine("typed keys into " + go.name + " (frame " + Time.frameCount + ")");
			return;
		}
		field.GetType().GetProperty("text").SetValue(field, text);
		Invoke(Member(field, "onEndEdit"), "Invoke", text);
		Console.WriteLine("typed into " + go.name);
	}

	// The game's own text field takes the keyboard itself: each character's key (Shift held for a capital) is
	// pressed for a frame and released ('\r': Return).
	public static void TypeKeys(string text)
	{
		foreach (char c in text)
		{
			KeyCode key = c == '\r' ? KeyCode.Return : c == ' ' ? KeyCode.Space : char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0')
				: c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' ? KeyCode.A + (char.ToLowerInvariant(c) - 'a') : throw new ArgumentException("no key for " + c);
			bool shift = char.IsUpper(c);
			if (shift) Input.PressKey(KeyCode.LeftShift);
			Input.PressKey(key);
			EngineLoop.Step(FrameTime);
			Input.ReleaseKey(key);
			if (shift) Input.ReleaseKey(KeyCode.LeftShift);
			EngineLoop.Step(FrameTime);
		}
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

	static void Print(Transform t, int depth, int index)
	{
		if (!t.gameObject.activeSelf) return;
		string line = new string(' ', depth * 2) + "#" + index + " " + t.name;
		// A world object (not UI) at the top shows where it stands.
		if (depth == 0 && !(t is RectTransform)) line += " @" + t.position;
		foreach (var text in t.GetComponents<UnityEngine.UI.Text>())
			line += " \"" + (text.GetType().GetProperty("text")?.GetValue(text) as string ?? "").Replace("\n", "\\n") + "\"";
		// The project's own text graphics (the ruby text of message windows) keep their text behind GetText.
		foreach (var g in t.GetComponents<UnityEngine.UI.MaskableGraphic>())
			if (!(g is UnityEngine.UI.Text) && g.GetType().GetMethod("GetText", Type.EmptyTypes) is MethodInfo m) line += " \"" + (m.Invoke(g, null) as string ?? "").Replace("\n", "\\n") + "\"";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, i);
	}
}
