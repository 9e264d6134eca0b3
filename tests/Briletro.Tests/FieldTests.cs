using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 3, 4, 8, 9 as the player runs them: sign-in at the title, the character check, field entry, walking, chat, a symbol battle.
	[Collection("GameMain")]
	public class FieldTests
	{
		const string Account = "norvelinpf_13800000001";

		[Fact]
		public void SignedInAccountEntersTheFieldWithItsCharacterAsLeaderAndTheMapsEntrants()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Character leader = field.GetLeaderCharacter();
			Character beno = field.fieldContext.characterManager.GetUserOrEnemyById(2);
			int mapId = field.fieldContext.mapManager.mapId;
			Play.Stop(main);

			Assert.Equal(FieldState.WalkNormal, field.GetState());
			Assert.Equal(1001, mapId);
			Assert.Equal(102, leader.NetworkId);
			Assert.Equal("Rika", field.saveData.GetPlayer().name);
			Assert.NotNull(beno);
		}

		// The server has the character where its last move left it: the field places the leader there.
		[Fact]
		public void FieldEntryPlacesTheLeaderWhereTheServerKeptIt()
		{
			FieldMain field = Play.ToField(out GameMain main, started: () => GameServer.Server.World.MoveCharacter(Account, new[] { 4f, 0f, -3f }, 90f));
			Play.Frames(5);
			Vector3 position = field.GetLeaderCharacter().Position;
			Play.Stop(main);

			Assert.Equal((4f, -3f), (position.x, position.z));
		}

		// Another player (a second connection on map 1001) sees the leader's walk as moves the server keeps, and the two chat
		// (keys pressed while the chat's keyboard is closed walk and do not go into the chat; typed into the chat, they do not walk).
		[Fact]
		public void WalkAndChatReachAnotherPlayerOnTheMap()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = NetworkTests.OtherOnMap(queue, out System.Func<bool> pump);

			Play.Drag(field.uiTouchPanel.gameObject, new Vector2(640f, 200f), new Vector2(0f, 200f), 20);
			MoveEvent move = null;
			float[] kept = null;
			Play.Until(main, () =>
			{
				pump();
				for (MoveEvent m; (m = queue.PopEventPacket<MoveEvent>(EventCode.Move)) != null; ) move = m.objectId == 102 ? m : move;
				kept = GameServer.Server.World.FindCharacter(Account).position;
				return move != null && (move.position.x, move.position.z) == (kept[0], kept[2]) && (field.GetLeaderCharacter().Position.x, field.GetLeaderCharacter().Position.z) == (kept[0], kept[2]);
			});
			Vector3 leader = field.GetLeaderCharacter().Position;

			other.Send(new ChatReq("hi", ChatType.Say, 101));
			Play.Until(main, () => pump() || field.saveData.chatLogMessages.records.Exists(r => r.msg == "hi"), 60);
			Play.Keys("ww");
			Play.Click(GameObject.Find("ChatInputBar(Clone)"));
			Vector3 typing = field.GetLeaderCharacter().Position;
			Play.Keys("Good morning 42");
			ChatEvent chat = null;
			Play.Until(main, () => pump() || (chat = queue.PopEventPacket<ChatEvent>(EventCode.Chat)) != null, 60);
			Vector3 typed = field.GetLeaderCharacter().Position;
			var log = field.saveData.chatLogMessages.records.ConvertAll(r => r.msg);
			other.DisconnectNow();
			Play.Stop(main);

			Assert.True(new Vector2(leader.x, leader.z).magnitude > 1f);
			Assert.Equal((kept[0], kept[2]), (move.position.x, move.position.z));
			Assert.Equal((leader.x, leader.z), (kept[0], kept[2]));
			Assert.Equal(("Rika", "Good morning 42"), (chat.name, chat.message));
			Assert.Equal(new[] { "hi", "Good morning 42" }, log.FindAll(m => m == "hi" || m == "Good morning 42"));
			Assert.Equal((typing.x, typing.z), (typed.x, typed.z));
		}

		// Walking on to the Slime starts the battle (its name and hit points over the battle screen); a skill the character does not have is refused (nothing happens), two of its
		// skills (25 + 40 against 60) beat it: the gold comes, the field returns without the symbol.
		[Fact]
		public void SymbolBattleFromTheFieldEndsWithGoldAndTheSymbolGone()
		{
			FieldMain field = Play.ToField(out GameMain main);
			long gold = field.userData.inventory.gold.money;
			// the stick is pushed toward the Slime as the camera sees it
			Vector3 way = field.fieldContext.characterManager.GetUserOrEnemyById(7001).Position - field.GetLeaderCharacter().Position;
			Vector3 forward = CameraManager.Camera.transform.forward;
			forward.y = 0f;
			Vector2 stick = new Vector2(Vector3.Dot(way, CameraManager.Camera.transform.right), Vector3.Dot(way, forward.normalized)).normalized * 200f;
			Play.Drag(field.uiTouchPanel.gameObject, new Vector2(640f, 200f), stick, 45);
			Play.Until(main, () => field.sceneList.battle != null && field.sceneList.battle.uiBattle != null, 120);
			BattleMain battle = field.sceneList.battle;
			Character slime = battle.GetCharacterById(7001);
			int hitPoint = slime.hitPoint;
			int onHead = battle.uiBattle.uiEnemyStatusOnHead[0].getCharacterId();
			field.fieldContext.sendBuffer.SendBattleSelect(102, 99, 7001, 0, 0, false, false);
			Play.Frames(15);
			int afterRefused = slime.hitPoint;
			UIBattleSkillPanel[] panels = battle.uiBattle.uiControlPanel.uiSkillPanel;
			Play.Click(((UIWrapButton)Play.Get(panels[0], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => slime.hitPoint < hitPoint, 60);
			int afterFirst = slime.hitPoint;
			Play.Click(((UIWrapButton)Play.Get(panels[1], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			Character symbol = field.fieldContext.characterManager.GetUserOrEnemyById(7001);
			long goldAfter = field.userData.inventory.gold.money;
			Play.Stop(main);

			Assert.Equal((60, 60, 35, 7001), (hitPoint, afterRefused, afterFirst, onHead));
			Assert.Equal(gold + 10, goldAfter);
			Assert.Null(symbol);
		}
	}
}
