using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Briletro.Tests
{
	// The program as the player runs it: the server stand-ins at the game config's addresses, GameMain made as the
	// engine makes it from its scene, frames of 1/30 s in real time, and the player's clicks and typing.
	public static class Play
	{
		public static object Get(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// On a new data folder, or on data (a program started again on the folder it left)
		public static GameMain Start(string data = null)
		{
			Clear();
			EngineLoop.DataFolder = data ?? Path.Combine(Path.GetTempPath(), "briletro-play-" + System.Guid.NewGuid().ToString("N"));
			Program.StartServer();
			return new GameObject("GameMain").AddComponent<GameMain>();
		}

		// From the start through the title's sign-in with a typed phone account, to GameMain's state stateName.
		public static GameMain SignIn(string phone, string stateName, System.Action started = null)
		{
			GameMain main = Start();
			started?.Invoke();
			Title(main);
			Until(main, () => GameObject.Find("inputPhoneNumber") != null);
			Type(GameObject.Find("inputPhoneNumber"), phone);
			Type(GameObject.Find("inputPW"), "secret");
			Click(GameObject.Find("btnOK"));
			Until(main, () => Get(main, "state").ToString() == stateName);
			return main;
		}

		// The title's Touch, then its Norvelin sign-in.
		static void Title(GameMain main)
		{
			Until(main, () => GameObject.Find("Touch") != null);
			Click(GameObject.Find("Touch"));
			Until(main, () => GameObject.Find("btnChooseNorvelin") != null);
			Click(GameObject.Find("btnChooseNorvelin"));
		}

		// Logout (the system menu's 登出, below the list's touch area until it is dragged up, and its 是), then the title's
		// sign-in again, which the account signed in before passes by itself.
		public static void SignInAgain(GameMain main, FieldMain field)
		{
			SideMenu(field, "其他");
			Frames(20);
			ClickText("系统", GameObject.Find("SidePanelController").transform);
			Frames(20);
			Program.Drag(Object.FindObjectOfType<LegacyUITableView>().gameObject, null, new Vector2(0, 6000), 0);
			Frames(2);
			ClickText("登出");
			Frames(20);
			ClickText("是");
			Title(main);
		}

		// To the field as 13800000001 (whose character is in world.json, and has seen map 1001's enter script), walking.
		public static FieldMain ToField(out GameMain main, string phone = "13800000001", System.Action started = null)
		{
			main = SignIn(phone, "Field", started);
			var field = (FieldMain)Get(main, "field");
			Until(main, () => field.GetState() == FieldState.WalkNormal);
			return field;
		}

		// The player's quit (the game saves), then the program started again on the data folder it left, through the title
		// (the account signed in before signs in by itself) to the walking field.
		public static FieldMain ToFieldAgain(out GameMain main, GameMain quit)
		{
			EngineLoop.SendToAll("OnApplicationQuit");
			string data = EngineLoop.DataFolder;
			Stop(quit);
			main = Start(data);
			Title(main);
			GameMain started = main;
			Until(main, () => Get(started, "state").ToString() == "Field");
			var field = (FieldMain)Get(main, "field");
			Until(main, () => field.GetState() == FieldState.WalkNormal);
			return field;
		}

		// Frames until done, at most maxFrames, but at least 15 s of real time (server answers come in real time); the test
		// fails when the wait times out.
		public static void Until(GameMain main, System.Func<bool> done, int maxFrames = 900)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; !done(); i++)
			{
				if (i >= maxFrames && clock.ElapsedMilliseconds >= 15000) throw new Xunit.Sdk.XunitException("the wait timed out");
				Frames(1);
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				EngineLoop.Step(1f / 30f);
				Thread.Sleep(2);
			}
		}

		public static void Stop(GameMain main)
		{
			Object.DestroyImmediate(main.gameObject);
			Clear();
			GameServer.Server.Stop();
			GameServer.Web.Stop();
		}

		// What other tests left goes, as when the program starts anew.
		static void Clear()
		{
			foreach (var root in EngineLoop.RootObjects) Object.DestroyImmediate(root);
			// The canvas manager lives as long as the process (createInstance keeps the first one): a new program gets its own.
			typeof(UICanvasManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		// Down, up and click as the player's `click` (its raycaster's hit at the object's screen point).
		public static void Click(GameObject go)
		{
			Program.Click(go);
		}

		// The item list's row's Use button.
		public static void ClickRow(int row)
		{
			Click(GameObject.Find("ItemList").transform.GetChild(1).GetChild(0).GetChild(0).GetChild(row).GetChild(2).gameObject);
		}

		// A finger pressed on go at screen point at, dragged by delta and held there for frames, then lifted (the player's `drag`).
		public static void Drag(GameObject go, Vector2 at, Vector2 delta, int frames)
		{
			Program.Drag(go, at, delta, frames);
		}

		// The side panel's menu button, then the panel's button showing text (as the player's `click =TEXT`).
		public static void SideMenu(FieldMain field, string text)
		{
			Frames(10);
			Click((LegacyUIRawImageButton)Get(field.fieldContext.uiField.uiImproveSidePanel, "_mainMenuButton"));
			Frames(20);
			ClickText(text, GameObject.Find("SidePanelController").transform);
		}

		// The side panel's 状态: the status menu, once it takes input.
		public static void StatusMenu(GameMain main, FieldMain field)
		{
			SideMenu(field, "状态");
			Until(main, () => field.sceneList.statusMenu != null && Get(field.sceneList.statusMenu, "_state").ToString() == "Update");
		}

		// The side panel's button showing text (the chat log has a 系统 tab too), once it shows and the panel stands still (a
		// panel sliding in, as after a map's re-entry, takes no click)
		public static void SidePanelButton(string text)
		{
			ImproveUISidePanelController side = ((FieldMain)Get(Object.FindObjectOfType<GameMain>(), "field")).fieldContext.uiField.uiImproveSidePanel;
			Until(null, () =>
			{
				bool shown = false;
				if (side.IsAnimation()) return false;
				foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
				{
					bool inPanel = false;
					for (Transform p = t.transform; p != null; p = p.parent) inPanel |= p.name == "SidePanelController";
					if (t.gameObject.activeInHierarchy && t.text == text && inPanel)
					{
						Click(t.transform.parent.GetChild(2).gameObject);
						shown = true;
					}
				}
				return shown;
			});
		}

		// The status menu taking input again after a click: the dresser's list from the server, a row's preview loaded.
		public static void UntilStatusMenuReady(GameMain main, FieldMain field)
		{
			Frames(10);
			Until(main, () => Get(Get(field.sceneList.statusMenu, "_stateEquip"), "_stateId").ToString() == "Update" && Get(field.sceneList.statusMenu, "_state").ToString() == "Update");
		}

		// The navi menu's button, then the button showing text.
		public static void NaviMenu(FieldMain field, string text)
		{
			Click((LegacyUIRawImageButton)Get(field.fieldContext.uiField.uiImproveSidePanel, "_subMenuButton"));
			Frames(20);
			ClickText(text);
		}

		// The active object showing text (under within, if given), or where its button takes the click (the player's `click =TEXT`),
		// once it shows.
		public static void ClickText(string text, Transform within = null)
		{
			GameObject go = null;
			Until(null, () => (go = Program.ByText(text, within)) != null);
			Click(go);
		}

		// A row of a list (a script's choices, another player's menu) once it shows: the button two before its text.
		public static void Choose(string text)
		{
			UnityEngine.UI.Text shown = null;
			Until(null, () => (shown = System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), x => x.text == text && x.gameObject.activeInHierarchy)) != null);
			Transform t = shown.transform;
			Click(t.parent.GetChild(t.GetSiblingIndex() - 2).gameObject);
		}

		public static void Click(LegacyUIRawImageButton button)
		{
			Click(button.gameObject.transform.GetChild(2).gameObject);
		}

		// Typing on the keyboard, which the game's own text field takes, then Return (the player's `type` on it).
		public static void Keys(string text)
		{
			Program.TypeKeys(text + "\r");
		}

		// Walking by the keys, as the player's `type FieldTouchPanel KEYS`: n presses of key (w/a/s/d, about 0.066 m a press).
		public static void Walk(char key, int n)
		{
			Program.TypeKeys(new string(key, n));
		}

		public static void Type(GameObject go, string text)
		{
			var field = go.GetComponent<UnityEngine.UI.InputField>();
			field.text = text;
			field.onEndEdit.Invoke(text);
		}
	}
}
