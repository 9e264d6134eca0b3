using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	public class NpcTests
	{
		// A tap on the field with an NPC within reach of the leader runs the NPC's actor script (master/actor_script):
		// the guide's only says its line and ends, the shop's opens the NPC shop and waits on it; none in reach, none runs.
		[Fact]
		public void TalkingToAnNpcRunsItsScriptToItsScreen()
		{
			var field = Play.ToField(out GameMain main);
			GameObject panel = GameObject.Find("FieldTouchPanel");
			ActorScriptPlayer actor = field.sceneList.actorScriptPlayer;

			Play.Walk('s', 135);
			Play.Click(panel);
			bool farRun = actor.IsRun();

			Play.Walk('a', 60); Play.Walk('w', 195); Play.Walk('d', 30);	// round the map's trigger and the symbol
			Play.Click(panel);
			bool guideRun = actor.IsRun();
			int guideId = actor.GetActorId();
			Play.Frames(5);
			(FieldState, bool) afterGuide = (field.GetState(), actor.IsRun());

			Play.Walk('a', 60); Play.Walk('s', 105);
			Play.Click(panel);
			Play.Until(main, () => field.GetState() == FieldState.NpcShopMode, 30);
			(FieldState, bool, int) shop = (field.GetState(), actor.IsRun(), actor.GetActorId());
			Play.Stop(main);

			Assert.False(farRun);
			Assert.Equal((true, 5001), (guideRun, guideId));
			Assert.Equal((FieldState.WalkNormal, false), afterGuide);
			Assert.Equal((FieldState.NpcShopMode, true, 5002), shop);
		}
	}
}
