using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Briletro.Tests
{
	// The rules the screens rest on, through the UI framework's own classes.
	public class UITests
	{
		[Fact]
		public void OpenAnimationReportsItsEndOnce()
		{
			var group = new LegacyUIAnimationGroup();
			var ends = new List<bool>();
			float lastT = -1f;
			group.Play(0.3f, 1, null, (t, p) => lastT = t, finished => ends.Add(finished));

			for (int i = 0; i < 10; i++) {
				EngineLoop.Step(0.1f);
				group.Update();
			}

			Assert.Equal(new[] { true }, ends);
			Assert.Equal(1f, lastT);
			Assert.False(group.IsPlay(1));
		}

		[Fact]
		public void StoppedCloseAnimationReportsUnfinishedOnce()
		{
			var group = new LegacyUIAnimationGroup();
			var ends = new List<bool>();
			group.Play(1f, 2, null, (t, p) => { }, finished => ends.Add(finished));
			EngineLoop.Step(0.1f);
			group.Update();

			group.Stop(2);
			group.Stop(2);
			group.Update();

			Assert.Equal(new[] { false }, ends);
		}

		[Fact]
		public void PopupYesButtonReportsYesToItsCaller()
		{
			// As GameMain.Awake: the hardware subsystems (sound among them), the UI camera and canvas, game data, the creator, then UIGlobal.
			Hardware.Initialize(new HardwareInitParam { entryPoint = new GameObject("GameMain").AddComponent<EntryPoint>() });
			var camera = new GameObject("UICamera").AddComponent<Camera>();
			var canvas = new GameObject("Canvas").AddComponent<Canvas>();
			canvas.worldCamera = camera;
			var resources = new LegacyUICreatorResources();
			GlobalData.Initialize(resources);
			UIGlobal.Initialize(camera, canvas, new LegacyUICreator(resources));
			UIPreset.Initialize();
			// The alert screen's images, as it loads them before it opens popups.
			UIResource.alertInit(GlobalData.saveData);
			for (int i = 0; i < 10 && !UIResource.alertCheckLoadingFinished(); i++) {
				Step();
			}

			var popup = UIPopupWindow.createNewPopupWindowWithNoYes("title", "message", "No", "Yes");
			UIGlobal.uiManager.instantiateAndAdd(popup);
			// Its fade-in (0.2 s) ends before the player clicks.
			for (int i = 0; i < 10; i++) {
				Step();
			}
			Assert.Equal(UIPopupWindow.NONE, popup.getResult());

			// The player's click on the Yes button, as the event system delivers it.
			var yes = popup.getButton((int)PopupWindowWithNoYes.StateId.Yes).getObjButton().gameObject;
			var data = new PointerEventData(EventSystem.current) { clickCount = 1 };
			ExecuteEvents.ExecuteHierarchy(yes, data, ExecuteEvents.pointerDownHandler);
			data.pointerPress = yes;
			ExecuteEvents.ExecuteHierarchy(yes, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.ExecuteHierarchy(yes, data, ExecuteEvents.pointerClickHandler);
			Step();
			int result = popup.getResult();
			// As GameMain.OnDestroy, so the next test's game starts without this popup.
			UIGlobal.uiManager.absoluteDeleteAll();
			UIGlobal.Terminate();
			GlobalData.Terminate();

			Assert.Equal(UIPopupWindow.YES, result);
		}

		private class EntryPoint : MonoBehaviour { }

		// One frame as GameMain.Update runs the UI.
		private static void Step()
		{
			EngineLoop.Step(1f / 30f);
			ResourceManager.Update();
			UICanvasManager.getInstance().update();
			UIGlobal.uiManager.update();
		}

		[Fact]
		public void PredictionFilterGivesMatchingReadingsLatestFirst()
		{
			var dictionary = new LerningDictionary("ime/test-none");
			dictionary.Add("にほん", "日本");
			dictionary.Add("にわ", "庭");
			dictionary.Add("はし", "橋");
			dictionary.Add("にほん", "二本");

			int first, last;
			Assert.True(dictionary.BinarySearchForPrediction("に", out first, out last));
			var phrases = new List<string>();
			for (int i = first; i < last; i++) {
				phrases.Add(dictionary.GetDictionaryInfoByIndex(i).phrase);
			}

			Assert.Equal(new[] { "二本", "日本", "庭" }, phrases);
			Assert.True(dictionary.BinarySearch("にほん", out first, out last));
			Assert.Equal(2, last - first);
		}
	}
}
