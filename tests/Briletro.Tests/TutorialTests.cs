using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	public class TutorialTests
	{
		// The Tutor (NPC 5017 on map 1001) asks which tutorial (移动 / 点赞 / 好友) and starts it with its script command.
		static FieldMain ToTutor(out GameMain main, string choice)
		{
			FieldMain field = Play.ToField(out main);
			Character leader = field.GetLeaderCharacter();
			leader.Position = new Vector3(6f, leader.Position.y, 0f);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Frames(60);
			Choose(choice);
			return field;
		}

		// A list's row: the button two before the text showing it (Play.ClickText takes the list's first).
		static void Choose(string text)
		{
			Transform t = System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), x => x.text == text && x.gameObject.activeInHierarchy).transform;
			Play.Click(t.parent.GetChild(t.GetSiblingIndex() - 2).gameObject);
		}

		// Movement: the guide waits for the stick; walking sends the partner on ahead (its hint), the leader follows it
		// to the guide spot, a double tap resets the camera, the leader runs to the partner and the field walks again.
		// The map scene is not loaded, so the tutorial map's floor is laid here (a collider on the ground layer 8).
		[Fact]
		public void MovementTutorialAdvancesWhenTheLeaderWalksAndEnds()
		{
			FieldMain field = ToTutor(out GameMain main, "移动");
			var ground = new GameObject("ground") { layer = 8 };
			ground.AddComponent<BoxCollider>().size = new Vector3(100f, 2f, 100f);
			ground.transform.position = new Vector3(20f, 1f, 90f);
			Play.Until(main, () => field.sceneList.movementTutorial != null && (int)Play.Get(field.sceneList.movementTutorial, "_step") == 2, 300);
			MovementTutorialMain tutorial = field.sceneList.movementTutorial;
			Play.Frames(20);
			int waiting = (int)Play.Get(tutorial, "_step");

			GameObject panel = GameObject.Find("FieldTouchPanel");
			Play.Drag(panel, new Vector2(640f, 200f), new Vector2(0f, 200f), 5);
			int walked = (int)Play.Get(tutorial, "_step");
			Play.Until(main, () => Play.Get(tutorial, "_state").ToString() == "CameraReset", 1);
			Play.Drag(panel, new Vector2(640f, 200f), new Vector2(0f, 200f), 240);
			string atGuide = Play.Get(tutorial, "_state").ToString();
			Play.Frames(60);
			for (int i = 0; i < 3; i++)
			{
				Tap(field, new Vector2(Screen.width * 0.25f, Screen.height * 0.5f));
				Play.Frames(1);
			}
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 300);
			FieldState after = field.GetState();
			Play.Stop(main);

			Assert.Equal((2, 4), (waiting, walked));
			Assert.Equal("CameraReset", atGuide);
			Assert.Equal(FieldState.WalkNormal, after);
		}

		// Friend: a tap on Beno opens his menu with only 加为好友 working; it shows the request as sent (nothing is sent in
		// the tutorial), the clear title plays, OK closes, and the Tutor's script sets the done flag (global flag 11).
		[Fact]
		public void FriendTutorialEndSetsItsFlag()
		{
			FieldMain field = ToTutor(out GameMain main, "好友");
			Play.Until(main, () => field.tutorialContext != null && field.tutorialContext.sequence == 1, 300);
			bool before = field.saveData.IsGlobalFlag(GlobalFlag.FriendTutorialClearEnabled);
			Tap(field, CameraManager.Camera.WorldToScreenPoint(GameObject.Find("Beno").transform.position));
			Play.Frames(30);
			Choose("加为好友");
			Play.Frames(30);
			string sent = Texts();
			Choose("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 300);
			bool after = field.saveData.IsGlobalFlag(GlobalFlag.FriendTutorialClearEnabled);
			Play.Stop(main);

			Assert.False(before);
			Assert.Contains("已发送好友申请。", sent);
			Assert.True(after);
		}

		// A tap on the field's touch panel at a screen point (as the player's `click FieldTouchPanel AT`).
		static void Tap(FieldMain field, Vector2 at)
		{
			var tap = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = at, pressPosition = at, clickCount = 1, clickTime = Time.unscaledTime };
			Camera ui = field.fieldContext.uiField.getCanvasManager().canvasTransform.parent.GetComponent<Canvas>().worldCamera;
			tap.pointerPressRaycast = new UnityEngine.EventSystems.RaycastResult { gameObject = field.uiTouchPanel.gameObject, module = ui.GetComponent<UnityEngine.EventSystems.BaseRaycaster>() };
			UnityEngine.EventSystems.ExecuteEvents.Execute(field.uiTouchPanel.gameObject, tap, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
		}

		static string Texts()
		{
			return string.Join("|", System.Array.ConvertAll(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy ? t.text : ""));
		}
	}
}
