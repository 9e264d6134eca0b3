using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Issue 16 / job 51 as the player runs it: entering map 1001 starts its shipped map script (master/map_script.txt).
	[Collection("GameMain")]
	public class ScriptTests
	{
		// The enter script plays cutscene 1 (camera_wait: the camera moves to (2, 2, -3)), then opens its choice in job 11's menu.
		[Fact]
		public void MapEnterScriptMovesTheCameraThenAsksItsChoice()
		{
			FieldMain field = Play.ToField(out GameMain main, "13800000003");	// Mio has not seen it yet
			Play.Until(main, () => field.GetState() == FieldState.SelectChoiceMode, 300);
			FieldState state = field.GetState();
			Vector3 camera = CameraManager.CameraPos;
			var choices = (UIScriptChoices)Play.Get(field.sceneList.scriptChoicesMenu, "_uiScriptChoices");
			Character guide = field.fieldContext.characterManager.GetActorById(5001);
			Play.Stop(main);

			Assert.Equal(FieldState.SelectChoiceMode, state);
			Assert.Equal(new Vector3(2f, 2f, -3f), camera);
			Assert.Equal(new[] { 1, 2 }, new[] { choices._uiChoicesPopup.getButton(0).buttonTag, choices._uiChoicesPopup.getButton(1).buttonTag });
			// The server's NPC 5001 is in the map's NPC table, so it has the guide's lines the script speaks.
			Assert.True(guide.HasMessage());
		}
	}
}
