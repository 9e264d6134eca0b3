using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Job 51 as the player runs it: entering map 1001 starts its shipped map script (master/map_script.txt).
	[Collection("GameMain")]
	public class ScriptTests
	{
		// The line of the talk window (the popup manager's balloon) shown now.
		internal static string TalkLine(FieldMain field)
		{
			object popup = Play.Get(field.uiCommon.uiPopupMessageManager, "current");
			return popup == null ? null : (string)Play.Get(Play.Get(popup, "uiMessageWindow"), "text");
		}

		// Cutscene 1 (camera_wait: the camera moves to (2, 2, -3)), the guide's line in the talk window, the choice in job 11's
		// menu; once chosen, the script resumes after its wait, the guide answers by the tag and the field walks again.
		[Fact]
		public void MapEnterScriptPlaysItsCutsceneTalksAsksAndRunsToItsEndWithTheFieldWalkingAgain()
		{
			FieldMain field = Play.ToField(out GameMain main, "13800000003");	// Mio has not seen it yet
			Play.Until(main, () => field.GetState() == FieldState.CutsceneMode, 60);
			Play.Until(main, () => field.GetState() != FieldState.CutsceneMode, 120);
			Vector3 cutsceneEnd = CameraManager.CameraPos;
			Play.Until(main, () => field.GetState() == FieldState.SelectChoiceMode, 120);
			string line = TalkLine(field);
			var choices = (UIScriptChoices)Play.Get(field.sceneList.scriptChoicesMenu, "_uiScriptChoices");
			int[] tags = { choices._uiChoicesPopup.getButton(0).buttonTag, choices._uiChoicesPopup.getButton(1).buttonTag };
			Play.Frames(15);	// the popup takes no press while it opens
			Play.ClickText("好的");
			Play.Until(main, () => TalkLine(field) == "Guide：那就跟我来吧。", 200);
			string answer = TalkLine(field);
			Play.Until(main, () => !field.mapScriptPlayer.IsRun(), 200);
			Character leader = field.GetLeaderCharacter();
			Vector3 before = leader.Position;
			Input.PressKey(KeyCode.W);
			Play.Frames(15);
			Input.ReleaseKey(KeyCode.W);
			Vector3 walked = leader.Position - before;
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Equal(new Vector3(2f, 2f, -3f), cutsceneEnd);
			Assert.Equal("Guide：欢迎来到这座城镇\n。", line);	// the balloon wraps past 24 bytes a line
			Assert.Equal(new[] { 1, 2 }, tags);
			Assert.Equal("Guide：那就跟我来吧。", answer);
			Assert.Equal(FieldState.WalkNormal, state);
			Assert.True(new Vector2(walked.x, walked.z).magnitude > 0.5f, "walked " + walked);
		}

		// Walking into map 1001's trigger 1 (system/trigger_1001.txt: a cylinder at (-2, 0, 2)) starts the map script's trigger event:
		// the guide's line, a wait, the end; staying inside does not start it again.
		[Fact]
		public void WalkingIntoTheMapTriggerStartsItsScriptEvent()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Character leader = field.GetLeaderCharacter();
			Play.Walk('a', 30);
			Play.Frames(2);
			bool before = field.mapScriptPlayer.IsRun();
			Input.PressKey(KeyCode.W);
			Play.Until(main, () => field.mapScriptPlayer.IsRun(), 60);
			Input.ReleaseKey(KeyCode.W);
			Play.Frames(10);
			string line = TalkLine(field);
			Play.Until(main, () => !field.mapScriptPlayer.IsRun(), 120);
			Play.Frames(10);
			bool again = field.mapScriptPlayer.IsRun();
			Vector3 at = leader.Position;
			Play.Stop(main);

			Assert.False(before);
			Assert.Equal("Guide：这边是广场，随便\n逛逛吧。", line);
			Assert.False(again);
			Assert.True(new Vector2(at.x + 2f, at.z - 2f).magnitude <= 1f, "at " + at);
		}
	}
}
