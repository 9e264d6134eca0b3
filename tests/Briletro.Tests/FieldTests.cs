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

		// The title's 追加数据下载 downloads the web stand-in's listed bundles into the data folder (下载中 100%); started again on
		// that folder, the title finds them current and downloads none.
		[Fact]
		public void TitleDownloadsTheListedAssetsOnce()
		{
			GameMain main = Play.Start();
			string data = EngineLoop.DataFolder;
			string[] bundles = { "extra/extra_1.unity3d", "extra/extra_2.unity3d" };
			System.Func<string, string> cached = name => System.IO.Path.Combine(data, "c", name);
			DownloadAll(main);
			var written = System.Array.ConvertAll(bundles, b => System.IO.File.GetLastWriteTimeUtc(cached(b)));
			Play.Stop(main);
			main = Play.Start(data);
			DownloadAll(main);
			Play.Stop(main);

			foreach (string b in bundles)
			{
				Assert.Equal(System.IO.File.ReadAllBytes(System.IO.Path.Combine(System.AppContext.BaseDirectory, "assets", b)), System.IO.File.ReadAllBytes(cached(b)));
			}
			Assert.Equal(written, System.Array.ConvertAll(bundles, b => System.IO.File.GetLastWriteTimeUtc(cached(b))));
		}

		static void DownloadAll(GameMain main)
		{
			Play.ClickText("追加数据下载");
			Play.Until(main, () => GameObject.Find("Progress").GetComponent<UnityEngine.UI.Text>().text == "下载中 100%");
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
		// (keys pressed while the chat's keyboard is closed walk and do not go into the chat; typed into the chat, they do not walk;
		// once the line is sent the stick walks again); her walk shows on the leader's screen as a walk, and she stays after the
		// side panel's 状态 opens and closes.
		[Fact]
		public void WalkAndChatReachAnotherPlayerOnTheMap()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = SocialTests.Aira(main, field, queue, out System.Func<bool> pump);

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
			Play.Click(GameObject.Find("ChatInputBar(Clone)").transform.Find("TextField").gameObject);
			Vector3 typing = field.GetLeaderCharacter().Position;
			Play.Keys("Good morning 42");
			ChatEvent chat = null;
			Play.Until(main, () => pump() || (chat = queue.PopEventPacket<ChatEvent>(EventCode.Chat)) != null, 60);
			Vector3 typed = field.GetLeaderCharacter().Position;
			Play.Drag(field.uiTouchPanel.gameObject, new Vector2(640f, 200f), new Vector2(0f, -200f), 10);
			Vector3 sent = field.GetLeaderCharacter().Position;
			var log = field.saveData.chatLogMessages.records.ConvertAll(r => r.msg);
			other.Send(new MoveReq(new Vector3(1.4f, 0f, -2f), 0f, MoveInterpolation.Walk));
			Character aira = field.fieldContext.characterManager.GetUserById(101);
			Play.Until(main, () => pump() || Vector3.Distance(aira.Position, new Vector3(1.4f, 0f, -2f)) < 0.5f, 200);
			bool walking = aira.IsNextMotionState(CharacterMotionStateType.Walk);	// still on her way: a walk, not a run
			Play.StatusMenu(main, field);	// a full-screen menu closed: Aira is still there
			Play.ClickText("返回");
			Play.Until(main, () => pump() || field.GetState() == FieldState.WalkNormal && field.fieldContext.characterManager.GetUserById(101) == aira, 120);
			other.DisconnectNow();
			Play.Stop(main);

			Assert.True(new Vector2(leader.x, leader.z).magnitude > 1f);
			Assert.Equal((kept[0], kept[2]), (move.position.x, move.position.z));
			Assert.Equal((leader.x, leader.z), (kept[0], kept[2]));
			Assert.Equal(("Rika", "Good morning 42"), (chat.name, chat.message));
			Assert.Equal(new[] { "hi", "Good morning 42" }, log.FindAll(m => m == "hi" || m == "Good morning 42"));
			Assert.Equal((typing.x, typing.z), (typed.x, typed.z));
			Assert.True(sent.z < typed.z - 0.5f);	// the stick walks again once the line is sent
			Assert.True(walking);
		}

		// Walking on to the Slime flashes the battle's start effect, then starts the battle (its name and hit points over the battle
		// screen, the side panel's menu buttons hidden until the field returns) with its panels dealt from the character's deck
		// (Rika's first: 斩击 重击 快击, its fourth 轻击 waiting);
		// a skill of the world's it has not learned is refused (nothing happens); a skill's script runs (the camera goes where it puts
		// it, beside the attacker; the attacker springs back from the target); a double tap on a panel acts once, and the panel then
		// holds the deck's next (轻击) and acts again after its action; two more skills (25 + 5 + 40 against 60) beat it: the gold
		// and exp come at once (20 exp: job level 2 and 5 toward level 3), the map script hears of the win (the guide's line), the
		// field returns without the symbol, and after logout and a second sign-in the gold, level and exp won are the character's.
		[Fact]
		public void SymbolBattleFromTheFieldEndsWithGoldAndTheSymbolGone()
		{
			FieldMain field = Play.ToField(out GameMain main);
			long gold = field.userData.inventory.gold.money;
			BattleMain battle = ToSlimesBattle(main, field);
			GameObject menu = field.fieldContext.uiField.uiImproveSidePanel.GetMainMenuButton().gameObject;
			(int flashed, bool menuInBattle) = (field.uiCommon.uiBattleStartEffect.getUpdateCount(), menu.activeInHierarchy);
			Character slime = battle.GetCharacterById(7001), leader = field.GetLeaderCharacter();
			int hitPoint = slime.hitPoint;
			int onHead = battle.uiBattle.uiEnemyStatusOnHead[0].getCharacterId();
			UIBattleSkillPanel[] panels = battle.uiBattle.uiControlPanel.uiSkillPanel;
			int[] skills = System.Array.FindAll(System.Array.ConvertAll(panels, p => p.getSkillId()), id => id != 0);
			field.fieldContext.sendBuffer.SendBattleSelect(102, 6, 7001, 0, 0, false, false);
			Play.Frames(15);
			int afterRefused = slime.hitPoint;
			Play.Click(((UIWrapButton)Play.Get(panels[0], "uiButton")).getMainObj().gameObject);
			Play.Frames(1);
			Play.Click(((UIWrapButton)Play.Get(panels[0], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => leader.skillScriptExecute, 60);
			float near = Flat(slime.Position - leader.Position).magnitude;
			Play.Frames(15);
			Vector3 camera = Flat(CameraManager.Camera.transform.position - leader.Position - leader.Rotation * new Vector3(1.5f, 0f, -2.5f));
			Play.Until(main, () => !leader.skillScriptExecute, 90);
			float sprung = Flat(slime.Position - leader.Position).magnitude - near;
			int afterFirst = slime.hitPoint;
			Play.Until(main, () => panels[0].getPanelStep() == UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE, 90);
			int next = panels[0].getSkillId();
			Play.Click(((UIWrapButton)Play.Get(panels[0], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => slime.hitPoint < afterFirst && !leader.skillScriptExecute, 120);
			int afterAgain = slime.hitPoint;
			Play.Click(((UIWrapButton)Play.Get(panels[1], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 150);
			bool menuAfter = menu.activeInHierarchy;
			Character symbol = field.fieldContext.characterManager.GetUserOrEnemyById(7001);
			long goldAfter = field.userData.inventory.gold.money;
			ItemBag bag = field.userData.inventory.bag;
			System.Func<FieldMain, CharacterGrowth> growth = f => f.saveData.GetCharacterStatus(f.saveData.GetPlayer().id).growth;
			System.Func<FieldMain, (int, int)> exp = f => (growth(f).baseLevel, growth(f).baseExp);
			(int, int) expAfter = exp(field);
			string line = null;
			Play.Until(main, () => (line = ScriptTests.TalkLine(field)) != null, 60);
			Play.SignInAgain(main, field);
			// the second field, once the server's bag and status have come
			FieldMain again = null;
			Play.Until(main, () => (again = Play.Get(main, "field") as FieldMain) != null && again != field && again.GetState() == FieldState.WalkNormal
				&& again.userData.inventory.bag != bag && exp(again).Item1 != 0);
			long goldAgain = again.userData.inventory.gold.money;
			(int, int) expAgain = exp(again);
			Play.Stop(main);

			Assert.Equal((60, 60, 35, 30, 7001), (hitPoint, afterRefused, afterFirst, afterAgain, onHead));
			Assert.Equal(new[] { 1, 2, 3 }, skills);
			Assert.Equal(4, next);
			Assert.True(flashed >= 6, "start effect shown for " + flashed + " frames");	// its 0.2 s opening before the battle
			Assert.Equal((false, true), (menuInBattle, menuAfter));
			Assert.True(camera.magnitude < 0.3f, "camera off the script's point by " + camera);
			Assert.InRange(sprung, 1.2f, 1.8f);
			Assert.Equal((gold + 10, (2, 5)), (goldAfter, expAfter));
			Assert.Equal("Guide：打得好！", line);
			Assert.Null(symbol);
			Assert.Equal((gold + 10, (2, 5)), (goldAgain, expAgain));
		}

		// Yui has no skills of her own: her battle offers her job's first skills, and its escape panel ends it (the result Escape);
		// the Slime stays, and standing by it she is not taken into its battle again.
		[Fact]
		public void CharacterWithoutSkillsOfItsOwnFightsWithItsJobsAndEscapes()
		{
			GameMain main = Play.SignIn("13800000004", "Field");
			var field = (FieldMain)Play.Get(main, "field");
			Play.Until(main, () => field.GetState() == FieldState.LoginBonus);
			Play.Frames(20);
			Play.ClickText("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			BattleMain battle = ToSlimesBattle(main, field);
			int[] skills = System.Array.FindAll(System.Array.ConvertAll(battle.uiBattle.uiControlPanel.uiSkillPanel, p => p.getSkillId()), id => id != 0);
			Play.Click(((UIMenuButton)Play.Get(battle.uiBattle.uiControlPanel.uiEscapePanel, "uiButton")).getUIButton().getMainObj().gameObject);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 90);
			battle.GetResult(out BattleResult result);
			Play.Frames(30);
			FieldState state = field.GetState();
			bool slime = field.fieldContext.characterManager.GetUserOrEnemyById(7001) != null;
			Play.Stop(main);

			Assert.Equal(new[] { 2, 3 }, skills);	// world.json jobSkills, not Rika's or Aira's own 1-3
			Assert.Equal(BattleResultType.Escape, result.resultType);
			Assert.Equal(FieldState.WalkNormal, state);
			Assert.True(slime);
		}

		// The stick pushed toward the Slime as the camera sees it, until its battle has begun.
		private static BattleMain ToSlimesBattle(GameMain main, FieldMain field)
		{
			Vector3 way = field.fieldContext.characterManager.GetUserOrEnemyById(7001).Position - field.GetLeaderCharacter().Position;
			Vector3 forward = CameraManager.Camera.transform.forward;
			forward.y = 0f;
			Vector2 stick = new Vector2(Vector3.Dot(way, CameraManager.Camera.transform.right), Vector3.Dot(way, forward.normalized)).normalized * 200f;
			Play.Drag(field.uiTouchPanel.gameObject, new Vector2(640f, 200f), stick, 45);
			Play.Until(main, () => field.sceneList.battle != null && field.sceneList.battle.uiBattle != null && field.sceneList.battle.GetCharacterById(7001) != null, 120);
			return field.sceneList.battle;
		}

		// The Golem (level 20, 500 hit points) strikes back 60 a blow: after two skills the character's 100 hit points are gone and
		// the battle ends as the client ends a lost one (the result Lose, the leader down); the Golem stays and no gold comes.
		[Fact]
		public void BattleAgainstAStrongerSymbolIsLost()
		{
			FieldMain field = Play.ToField(out GameMain main);
			long gold = field.userData.inventory.gold.money;
			Character leader = field.GetLeaderCharacter();
			Play.Walk('d', 90);
			Play.Walk('w', 105);
			Play.Until(main, () => field.sceneList.battle != null && field.sceneList.battle.uiBattle != null && field.sceneList.battle.GetCharacterById(7002) != null, 120);
			BattleMain battle = field.sceneList.battle;
			UIBattleSkillPanel[] panels = battle.uiBattle.uiControlPanel.uiSkillPanel;
			Play.Until(main, () => panels[0].getPanelStep() == UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE, 90);
			Play.Click(((UIWrapButton)Play.Get(panels[0], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => leader.hitPoint < 100, 60);
			Play.Click(((UIWrapButton)Play.Get(panels[1], "uiButton")).getMainObj().gameObject);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 150);
			battle.GetResult(out BattleResult result);
			bool golem = field.fieldContext.characterManager.GetUserOrEnemyById(7002) != null;
			long goldAfter = field.userData.inventory.gold.money;
			Play.Stop(main);

			Assert.Equal(BattleResultType.Lose, result.resultType);
			Assert.True(leader.isDead);
			Assert.Equal(0, leader.hitPoint);
			Assert.True(golem);
			Assert.Equal(gold, goldAfter);
		}

		private static Vector3 Flat(Vector3 v)
		{
			v.y = 0f;
			return v;
		}
	}
}
