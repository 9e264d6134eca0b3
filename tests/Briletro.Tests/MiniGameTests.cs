using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	[Collection("GameMain")]
	public class MiniGameTests
	{
		static void Answer(UIPopupWindow popup, int button)
		{
			Play.Frames(10);
			Play.Click(popup.getButton(button).getObjButton().gameObject);
			Play.Frames(10);
		}

		static int Count(ItemBag bag, int itemId)
		{
			int count = 0;
			for (int i = 0; i < bag.itemNum; i++)
			{
				count += bag.items[i].itemId == itemId ? bag.items[i].stack : 0;
			}
			return count;
		}

		// Jobs 40, 41, 29: a tap on the field with the leader by map 1001's fishing point fishes (a tap on the bite lands the
		// drop table's catch, a fish: the server takes a bait and gives it, and the fish dictionary shows it caught), by its
		// mining point mines (confirmed: the server gives the drop's reward item, 兽骨, and the pick wears out at its endurance).
		[Fact]
		public void FieldTapFishesAndMinesAtTheMapsPoints()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			GameObject panel = field.uiTouchPanel.gameObject;
			Play.Click(panel);
			FieldState fishing = field.GetState();
			Play.Until(main, () => Play.Get(field.sceneList.fishing, "_state").ToString() == "Hit", 120);
			Play.Click(panel);
			var result = (UIPopupWindow)Play.Get(field.sceneList.fishing, "_popup");
			Play.Until(main, () => Count(bag, 100012) == 1, 60);
			bool caught = System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "小鲫鱼");
			int baits = Count(bag, 100003);
			Answer(result, 0);
			FieldState afterFishing = field.GetState();

			Play.Walk('a', 15);
			Play.Click(panel);
			FieldState mining = field.GetState();
			Answer((UIPopupWindow)Play.Get(field.sceneList.mining, "_popup"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			int[] mined = { Count(bag, 100002), Count(bag, 100004) };
			FieldState afterMining = field.GetState();
			// the pick's second swing spends its endurance (2): it is used up, and a third tap finds no tool
			Play.Click(panel);
			Answer((UIPopupWindow)Play.Get(field.sceneList.mining, "_popup"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			int[] worn = { Count(bag, 100002), Count(bag, 100004) };
			Play.Click(panel);
			Play.Frames(10);
			bool noTool = Program.ByText("没有采掘工具") != null;
			Answer((UIPopupWindow)Play.Get(field.sceneList.mining, "_popup"), 0);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			Play.NaviMenu(field, "其他");
			Play.Frames(20);
			Play.ClickText("图鉴");
			Play.Frames(20);
			Play.ClickText("鱼类图鉴");
			Play.Until(main, () => Program.ByText("1:小鲫鱼") != null, 60);
			bool inDictionary = Program.ByText("钓到次数 1") != null;
			Play.Stop(main);

			Assert.Equal((FieldState.Fishing, FieldState.WalkNormal), (fishing, afterFishing));
			Assert.True(caught);
			Assert.Equal(2, baits);
			Assert.True(inDictionary);
			Assert.Equal((FieldState.Mining, FieldState.WalkNormal), (mining, afterMining));
			Assert.Equal(new[] { 2, 1 }, mined);
			Assert.Equal(new[] { 3, 0 }, worn);
			Assert.True(noTool);
		}

		// An NPC's script command as the script player runs it (its execute type and first value).
		static void Execute(FieldMain field, ScriptEventExecuteType type, int value1 = 0)
		{
			object player = Play.Get(field.mapScriptPlayer, "_scriptEventPlayer");
			var data = new ScriptEventTimingCommandData { executeType = type, executeValue1 = value1 };
			player.GetType().GetMethod("ScriptEventExecute", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(player, new object[] { 0, data, 0, 0 });
		}

		static string State(object game, string field) => Play.Get(game, field).ToString();

		static int Best(BlackjackHand hand)
		{
			hand.GetHandSum(out int hard, out int soft);
			return System.Math.Max(hard, soft);
		}

		// Job 46: the script's blackjack command opens the table with the world's 500 medals; chips of 100 stack to the
		// medals held (a sixth is refused: not enough medals), a cancelled stack and a bet of 100 is dealt, the player
		// stands, the dealer draws to 17 and the judgment pays twice the stake for a win, the stake back for a draw.
		[Fact]
		public void BlackjackDealsAStakeAndPaysTheJudgment()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Execute(field, ScriptEventExecuteType.Blackjack, 1);
			FieldState mode = field.GetState();
			object game = Play.Get(field.sceneList.blackjack, "_blackjackGame");
			Play.Until(main, () => State(game, "_blackjackStateId") == "Bet", 120);
			Play.Click((LegacyUIRawImageButton)Play.Get(Play.Get(game, "_betMenu"), "_pagerRight"));
			var bet = (LegacyUIRawImageButton)Play.Get(game, "_betButton");
			for (int i = 0; i < 6; i++)
			{
				Play.Click(bet);
				Play.Frames(2);
			}
			string refused = State(game, "_alertType");
			Answer((UIPopupWindow)Play.Get(game, "_alert"), 0);
			Play.ClickText("取消");
			Play.Frames(2);
			Play.Click(bet);
			Play.Frames(2);
			Play.ClickText("开始");
			Play.Until(main, () => State(game, "_blackjackStateId") == "PlayerTurn", 300);
			// the stand button shows once the deal's animation is over (a hand of 21 goes on by itself)
			Play.Until(main, () => State(game, "_blackjackStateId") != "PlayerTurn" || System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "停牌" && t.gameObject.activeInHierarchy), 120);
			if (State(game, "_blackjackStateId") == "PlayerTurn")
			{
				Play.ClickText("停牌");
			}
			Play.Until(main, () => State(game, "_blackjackStateId") == "ReplayCheck", 900);
			int player = Best((BlackjackHand)Play.Get(game, "_playerHand")), dealer = Best((BlackjackHand)Play.Get(game, "_dealerHand"));
			int medals = field.userData.inventory.casinoMedal.money;
			Play.ClickText("退出");
			Play.Frames(2);
			Answer((UIPopupWindow)Play.Get(game, "_exitPopup"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 300);
			FieldState after = field.GetState();
			Play.Stop(main);

			Assert.Equal((FieldState.BlackjackMode, FieldState.WalkNormal), (mode, after));
			Assert.Equal("NotEnoughMedal", refused);
			Assert.True(dealer >= 17 || player > 21);
			int paid = player > 21 ? 0 : dealer > 21 || player > dealer ? 200 : player == dealer ? 100 : 0;
			Assert.Equal(400 + paid, medals);
		}

		// Job 49, behind its gate (network version 9998, above the server's): the invite to Beno (the original rule, Yes); the
		// server accepts as Beno, the battle deals the world's deck, Rika plays her cards in order against Beno's (5 6 7 8 4):
		// the server's judge gives Beno round 1, draws (a point each) rounds 2 and 4, Rika round 3, so 3 to 3 ends it; no retry
		// returns to the field.
		[Fact]
		public void CardBattleInvitedPlayerAcceptsAndTheServerJudgesRounds()
		{
			FieldMain field = Play.ToField(out GameMain main);
			field.sceneDirector.TransitionAlstCardBattleInviteMode(2, "Beno");
			object invite = field.sceneList.AlstCardBattleInviteMenu;
			Play.Until(main, () => Play.Get(invite, "_ruleListWindow") != null);
			var rules = (LegacyUIAlstCardBattleRuleItemList)Play.Get(invite, "_ruleListWindow");
			rules.onPointerUpCallBack(AlstCardBattleRule.Originalrule);
			Answer((UIPopupWindow)Play.Get(invite, "_alert"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => field.GetState() == FieldState.AlstCardBattleMode, 120);
			object game = Play.Get(field.sceneList.AlstCardBattle, "_alstCardBattleGame");
			Play.Until(main, () => State(game, "_state") == "DeckSelect", 120);
			Play.Frames(30);
			Play.ClickText("決定");
			Play.Frames(3);
			Answer((UIPopupWindow)Play.Get(game, "_alert"), (int)PopupWindowWithNoYes.StateId.Yes);
			var counts = new System.Collections.Generic.List<string>();
			while (counts.Count < 5 && State(game, "_state") != "CheckRetry")
			{
				Play.Until(main, () => State(game, "_state") == "CardSelect" || State(game, "_state") == "CheckRetry", 900);
				if (State(game, "_state") != "CardSelect") break;
				Play.Frames(30);
				object deck = Play.Get(game, "_ownDeck");
				var card = ((System.Collections.Generic.List<LegacyUIAlstCard>)Play.Get(deck, "_card"))[0];
				// the tap at the card's point on the screen of the hand's (nested) canvas camera
				var view = ((LegacyUIView)Play.Get(Play.Get(deck, "_gesture"), "_gestureArea")).gameObject;
				Tap(view, card.rectTransform.GetComponentInParent<Canvas>().worldCamera.WorldToScreenPoint(card.rectTransform.position));
				Play.Click((LegacyUIRawImageButton)Play.Get(deck, "_selectButton"));
				Play.Frames(2);
				Play.Until(main, () => State(game, "_state") != "WaitOtherPlayerCardSelect", 120);
				var counter = (int[])Play.Get(Play.Get(game, "_victoryCounter"), "_victoryCounter");
				counts.Add(counter[0] + ":" + counter[1]);
			}
			Play.Until(main, () => State(game, "_state") == "CheckRetry", 900);
			Answer((UIPopupWindow)Play.Get(game, "_alert"), (int)PopupWindowWithNoYes.StateId.No);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 300);
			FieldState after = field.GetState();
			Play.Stop(main);

			Assert.Equal("0:1 1:2 2:2 3:3", string.Join(" ", counts));
			Assert.Equal(FieldState.WalkNormal, after);
		}

		// Job 49, the invited side: another player on the map (a second connection, Aira) invites Rika; the server tells her
		// client, which opens the received invite; her yes answers it: Aira hears the acceptance and Rika's battle opens.
		[Fact]
		public void CardBattleInviteFromAnotherPlayerOpensTheBattle()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			// Aira steps on the map (so Rika's client shows her), then invites
			PeerConnection other = SocialTests.Aira(main, field, queue, out System.Func<bool> pump);
			other.Send(new AlstCardBattleReq(AlstCardBattleOperationCode.SendBattleInvite) { InviteParam = new AlstCardBattleInviteParameter { targetCharacterId = 102, gameRule = AlstCardBattleRule.Originalrule } });
			Play.Until(main, () => pump() || (field.sceneList.AlstCardBattleAcceptInviteMenu != null && Play.Get(field.sceneList.AlstCardBattleAcceptInviteMenu, "_alert") != null), 60);
			var asked = (field.GetState(), ((AlstCardBattleInviteData)Play.Get(field.sceneList.AlstCardBattleAcceptInviteMenu, "_inviteData")).characterName);
			Answer((UIPopupWindow)Play.Get(field.sceneList.AlstCardBattleAcceptInviteMenu, "_alert"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => pump() || field.GetState() == FieldState.AlstCardBattleMode, 120);
			FieldState battle = field.GetState();
			AlstCardBattleEvent heard = null;
			for (AlstCardBattleEvent e; (e = queue.PopEventPacket<AlstCardBattleEvent>(EventCode.AlstCardBattle)) != null; ) heard = e.Operation == AlstCardBattleOperationCode.BattleInviteResult ? e : heard;
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Equal((FieldState.AlstCardBattleAcceptInviteMode, "Aira"), asked);
			Assert.Equal(FieldState.AlstCardBattleMode, battle);
			Assert.Equal((AlstCardBattleResult.Success, 102, true), (heard.Result, heard.InviteParam.targetCharacterId, heard.InviteParam.isAccept));
		}

		// A tap on a gesture view at a screen point: pointer down, then up the next frame.
		static void Tap(GameObject view, Vector2 at)
		{
			var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = at, pressPosition = at, clickTime = Time.unscaledTime };
			UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(view, data, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
			Play.Frames(1);
			UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(view, data, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
			Play.Frames(3);
		}

		// A tap on the roulette table's area where the camera sees it.
		static void Tap(object game, BettingRule rule, int index)
		{
			var view = ((LegacyUIView)Play.Get(Play.Get(game, "_collider"), "_gestureArea")).gameObject;
			Tap(view, CameraManager.Camera.WorldToScreenPoint(RouletteUtility.GetCenterPositionByBettingRuleAndIndex(rule, index)));
		}

		// Job 47: the script's roulette command seats the player; chips of 100 on red and on 17 go on the table, a chip of
		// 500 with 300 left is refused (not enough medals); the wheel's number pays each bet it covers times its rate.
		[Fact]
		public void RouletteTakesBetsAndPaysTheWinningNumber()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Execute(field, ScriptEventExecuteType.Roulette, 1);
			FieldState mode = field.GetState();
			object game = Play.Get(field.sceneList.roulette, "_rouletteGame");
			Play.Until(main, () => State(game, "_state") == "Bet", 120);
			Play.Frames(20);
			object menu = Play.Get(game, "_betMenu");
			Play.Click((LegacyUIRawImageButton)Play.Get(menu, "_pagerRight"));
			Play.Frames(2);
			Tap(game, BettingRule.Red, 0);
			Play.Until(main, () => field.userData.inventory.casinoMedal.money == 400, 60);
			Tap(game, BettingRule.Single, 17);
			Play.Until(main, () => field.userData.inventory.casinoMedal.money == 300, 60);
			int bet = field.userData.inventory.casinoMedal.money;
			Play.Click((LegacyUIRawImageButton)Play.Get(menu, "_pagerLeft"));
			Play.Frames(2);
			Tap(game, BettingRule.Red, 0);
			Play.Until(main, () => State(game, "_alertType") != "None", 60);
			string refused = State(game, "_alertType");
			Answer((UIPopupWindow)Play.Get(game, "_alert"), 0);
			Play.Until(main, () => State(game, "_resultState") == "WaitResultEnd", 1500);
			int number = (int)Play.Get(game, "_rouletteResult"), medals = field.userData.inventory.casinoMedal.money;
			Play.ClickText("退出");
			Play.Frames(2);
			Answer((UIPopupWindow)Play.Get(game, "_exitPopup"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 300);
			FieldState after = field.GetState();
			Play.Stop(main);

			Assert.Equal((FieldState.RouletteMode, FieldState.WalkNormal), (mode, after));
			Assert.Equal((300, "NotHaveBetAmount"), (bet, refused));
			Assert.Equal(300 + (RouletteUtility.IsRed(number) && number != 0 ? 200 : 0) + (number == 17 ? 3600 : 0), medals);
		}

		// Job 48: the script's numbers command opens the shop (round 1, 100 medals a ticket, 3 a round); a ticket with a
		// digit left open is refused, one of 1 2 3 4 is bought (the list holds it, the next costs 150); the exchange command
		// opens the exchange with the drawn 1 2 3 4, where the ticket's 兑换 pays the four-digit prize (5000 medals), to Rika alone.
		[Fact]
		public void NumbersShopSellsPickedTicketsAtRisingCost()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Execute(field, ScriptEventExecuteType.NumbersBuy, 1);
			NumbersShopMenuMain shop = field.sceneList.numbersShopMenu;
			Play.Until(main, () => State(shop, "_state") == "Update", 120);
			Play.Frames(20);
			Play.ClickText("购买");
			Play.Frames(20);
			object ticket = Play.Get(shop, "_ticket");
			var view = ((LegacyUIView)Play.Get(Play.Get(ticket, "_gesture"), "_gestureArea")).gameObject;
			var digits = (LegacyUIRawImage[])Play.Get(ticket, "_ticketSelectNumber");
			Camera camera = UICanvasManager.getInstance().getCanvas(26).getWorldCamera();
			for (int row = 0; row < 4; row++)
			{
				Tap(view, camera.WorldToScreenPoint(digits[row * 10 + 1 + row].GetRectTransform().position));
				if (row == 2)
				{
					Play.ClickText("决定");
					Play.Frames(3);
					Answer((UIPopupWindow)Play.Get(shop, "_alert"), 0);
				}
			}
			string picked = string.Join("", (byte[])Play.Get(ticket, "_number"));
			Play.ClickText("决定");
			Play.Frames(3);
			Answer((UIPopupWindow)Play.Get(shop, "_confirm"), (int)PopupWindowWithNoYes.StateId.Yes);
			Play.Until(main, () => State(shop, "_state") == "Alert", 60);
			Answer((UIPopupWindow)Play.Get(shop, "_alert"), 0);
			int medals = field.userData.inventory.casinoMedal.money;
			var information = (LegacyUINumbersShopInformation)Play.Get(shop, "_information");
			int bought = ((LegacyUINumbersTicketItemList)Play.Get(shop, "_ticketList")).GetNumbersCount(), next = information.GetCost();
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState after = field.GetState();
			Execute(field, ScriptEventExecuteType.NumbersExchange, 1);
			Play.Until(main, () => State(field.sceneList.numbersShopMenu, "_state") == "Update", 120);
			bool drawn = System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text.StartsWith("中奖号码1234"));
			Play.Frames(10);
			Play.ClickText("兑换");
			Play.Until(main, () => field.userData.inventory.casinoMedal.money != medals, 120);
			int paid = field.userData.inventory.casinoMedal.money;
			// another character's medals are his own: Aira, entering the field, holds the world's 500
			var queue = new EventPacketQueue();
			PeerConnection other = NetworkTests.OtherOnMap(queue, out _);
			InventoryAllGetEvent aira = null;
			NetworkTests.Pump(other, queue, () => (aira = queue.PopEventPacket<InventoryAllGetEvent>(EventCode.InventoryAllGet)) != null);
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Equal(("1234", 400, 1, 150), (picked, medals, bought, next));
			Assert.Equal(FieldState.WalkNormal, after);
			Assert.True(drawn);
			Assert.Equal(5400, paid);
			Assert.Equal(500, aira.casinoMedal);
		}

		// Job 45: the script's housing command opens the housing menu (the free unlocks asked of the server first); 编辑房间
		// opens the room editor with the rooms the server keeps (the entrance room 玄关), 返回 leaves it, 关闭 the menu;
		// 参观房间, 好友的房间 lists the friends' rooms the server finds (Beno's); the list's 返回 closes it.
		[Fact]
		public void HousingMenuEditsTheServersRooms()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Execute(field, ScriptEventExecuteType.Housing);
			HousingMenuMain menu = field.sceneList.housingMenu;
			Play.Until(main, () => State(menu, "_state") == "Update", 120);
			Play.Frames(10);
			Play.ClickText("编辑房间");
			Play.Until(main, () => State(menu, "_state") == "Update" && System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "玄关"), 120);
			bool room = System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "玄关");
			Play.Frames(20);
			Play.ClickText("返回");
			System.Func<bool> shown = () => System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy && t.text == "玄关");
			Play.Until(main, () => !shown(), 60);
			bool editorClosed = !shown();
			Play.Frames(20);
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState after = field.GetState();
			Execute(field, ScriptEventExecuteType.Housing);
			menu = field.sceneList.housingMenu;
			Play.Until(main, () => State(menu, "_state") == "Update", 120);
			Play.Frames(10);
			Play.ClickText("参观房间");
			Play.Frames(20);
			Play.ClickText("好友的房间");
			Play.Until(main, () => System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy && t.text == "Beno"), 120);
			bool friend = System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy && t.text == "Beno");
			// the upper side panel's 返回 (the lower one shows the visit menu) closes the list
			Play.Frames(10);
			Play.ClickText("返回", GameObject.Find("SidePanelController").transform.GetChild(1));
			Play.Frames(60);
			bool listClosed = GameObject.Find("VisitList") == null;
			Play.Stop(main);

			Assert.Equal((true, true, true, true), (room, editorClosed, friend, listClosed));
			Assert.Equal(FieldState.WalkNormal, after);
		}

		// Job 45: Beno's room (visited) has the world's NPC object, its character 管家 (the room's gimmick); a tap by it runs
		// its housing script, which opens the NPC shop on the side panel; its 关闭 closes it, and the room's 退出 (是) leaves for map 1001
		[Fact]
		public void HousingRoomNpcRunsItsScriptWhenTapped()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.Walk('s', 75); Play.Walk('a', 45);	// the Housing NPC: 参观房间, 好友的房间, Beno's row, 是
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.sceneList.housingMenu != null && State(field.sceneList.housingMenu, "_state") == "Update", 120);
			Play.Frames(10);
			Play.ClickText("参观房间");
			Play.Frames(20);
			Play.ClickText("好友的房间");
			Play.Frames(10);
			Play.ClickText("Beno");
			Play.Frames(30);
			Play.ClickText("是");
			Play.Until(main, () => field.fieldContext.mapManager.mapId == MapConstant.MAP_HOUSING && field.GetState() == FieldState.WalkNormal
				&& field.fieldContext.characterManager.GetHousingGimmickById(1) != null, 300);
			Play.Walk('w', 10);	// beside the room's 管家
			Play.Click(GameObject.Find("FieldTouchPanel"));
			bool run = field.GetState() == FieldState.HousingScript;
			Play.Until(main, () => field.GetState() == FieldState.NpcShopMode, 60);
			Play.Frames(20);
			Play.ClickText("关闭", GameObject.Find("SidePanelController").transform);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			Play.ClickText("退出");
			Play.Frames(30);
			Play.ClickText("是");
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1001 && field.GetState() == FieldState.WalkNormal, 300);
			Play.Stop(main);

			Assert.True(run);
		}

		// Job 45: 编辑内部 on the entrance room enters it (the server's housing map 64, room 玄关, its shell) in the edit mode; the block
		// list holds the bag's 木块 (the server's item list), a tap on the grid and 放置 place it, 撤销 takes it away, 重做 puts it
		// back; 保存 sends it (房间已保存。); tapped again, 删除 removes it and 保存 sends that; 结束编辑 and 是 end the edit and
		// leave the room to map 1001.
		[Fact]
		public void HousingEditPlacesUndoesRedoesAndSaves()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Execute(field, ScriptEventExecuteType.Housing);
			HousingMenuMain menu = field.sceneList.housingMenu;
			Play.Until(main, () => State(menu, "_state") == "Update", 120);
			Play.Frames(10);
			Play.ClickText("编辑房间");
			Play.Until(main, () => Shown("编辑内部"), 120);
			Play.Frames(20);
			Play.Click(System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "编辑内部").gameObject);
			Play.Until(main, () => field.sceneList.housingEditMode != null && State(field.sceneList.housingEditMode, "_state") == "Update", 300);
			var room = (field.fieldContext.mapManager.mapId, field.fieldContext.housingManager.GetHousingData().roomName, GameObject.Find("HousingRoom") != null);
			var edit = (HousingGeneralParameter)Play.Get(field.sceneList.housingEditMode, "_generalParam");
			Play.Frames(20);
			Play.Click((LegacyUIRawImageButton)Play.Get(edit.housingMenu.currentBlockButton, "_button"));
			Play.Frames(30);
			Play.Click(GameObject.Find("BlockListMenu").transform.Find("ScrollArea/TableView(Clone)/Content/Item").gameObject);
			Play.Frames(5);
			bool listed = Shown("木块");
			// 决定 takes a press held over a frame
			Tap(System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "决定" && t.gameObject.activeInHierarchy).transform.parent.GetChild(2).gameObject, Vector2.zero);
			Play.Frames(20);
			Tap(((LegacyUIView)Play.Get(edit.gesture, "modelDragArea")).gameObject, CameraManager.Camera.WorldToScreenPoint(GameObject.Find("ColliderPlaneY").transform.position));
			Play.Frames(20);
			var counts = new System.Collections.Generic.List<int>();
			foreach (string button in new[] { "放置", "撤销", "重做" })
			{
				Play.ClickText(button);
				Play.Frames(10);
				counts.Add(edit.currentLocateNumBlock);
			}
			var saved = new System.Collections.Generic.List<bool>();
			for (int i = 0; i < 2; i++)
			{
				Play.ClickText("保存");
				Play.Until(main, () => Shown("房间已保存。"), 120);
				saved.Add(Shown("房间已保存。"));
				Answer(edit.housingMenu.popupWindow, 0);
				if (i == 1) break;
				// the placed block tapped again: 删除 removes it
				Tap(((LegacyUIView)Play.Get(edit.gesture, "modelDragArea")).gameObject, CameraManager.Camera.WorldToScreenPoint(GameObject.Find("ColliderPlaneY").transform.position));
				Play.Frames(20);
				Play.ClickText("删除");
				Play.Frames(10);
				counts.Add(edit.currentLocateNumBlock);
			}
			// the height's up arrow (a press held over a frame) raises 高度 by one
			Tap(((LegacyUIRawImageButton)Play.Get(edit.housingMenu.heightSlider, "_upArrowButton")).gameObject.transform.GetChild(2).gameObject, Vector2.zero);
			string height = ((CustomText)Play.Get(edit.housingMenu.heightSlider, "_valueText")).text;
			Play.Frames(10);
			Play.ClickText("结束编辑");
			Play.Frames(10);
			Answer(edit.housingMenu.popupWindow, (int)PopupWindowWithNoYes.StateId.Yes);
			Answer(edit.housingMenu.popupWindow, 0);
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1001 && field.GetState() == FieldState.WalkNormal, 300);
			var back = (field.fieldContext.mapManager.mapId, field.fieldContext.housingManager.IsActive());
			Play.Stop(main);

			Assert.Equal((MapConstant.MAP_HOUSING, "玄关", true), room);
			Assert.True(listed);
			Assert.Equal(new[] { 1, 0, 1, 0 }, counts);
			Assert.Equal(new[] { true, true }, saved);
			Assert.Equal("1", height);
			Assert.Equal((1001, false), back);
		}

		static bool Shown(string text) => System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy && t.text == text);

		// Job 45: a saved room's objects come back on entry: the server sends them after EnterRoom (HousingRoomDividedTrans)
		// and the edit mode takes them as the room's blocks (木块 at its cell and turn, counted, its blank model built); the block
		// list and the item menu's bag have the placed one taken from the character's bag (4 of 5 left).
		[Fact]
		public void HousingRoomEntryBringsBackTheSavedBlocks()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var block = new HousingEditObjectParameter { ObjectMstId = 101, ObjPosNumber = 23, RotY = 1, AdjustList = new[] { 0, 0, 0 } };
			field.fieldContext.sendBuffer.SendHousingFixEditRoom(new int[0], new[] { block }, 10);
			Play.Frames(10);
			int me = field.fieldContext.characterManager.GetPlayer().NetworkId;
			field.fieldContext.housingManager.StartHousingEdit(me);
			field.MapChangeForHousingRoom(me, 0, 3);
			Play.Until(main, () => field.sceneList.housingEditMode != null && State(field.sceneList.housingEditMode, "_state") == "Update", 300);
			var edit = (HousingGeneralParameter)Play.Get(field.sceneList.housingEditMode, "_generalParam");
			var size = new HousingGridPosition(edit.housingData.roomSize);
			var placed = new System.Collections.Generic.List<(int, int, int, bool)>();
			foreach (HousingBlock b in edit.dicBlockInstance.Values)
			{
				placed.Add((b.objectId, HousingUtility.GridPositionToObjPosNumber(b.gridPos, size), b.rotY, Play.Get(b, "_gobjBlock") != null));
			}
			int counted = edit.currentLocateNumBlock;
			int left = System.Array.Find(edit.aHousingInventoryItem, x => x.objData.id == 101).stack;
			int inBag = Count(field.userData.inventory.bag, 100011);
			Play.Stop(main);

			Assert.Equal(new[] { (101, 23, 1, true) }, placed);
			Assert.Equal(1, counted);
			Assert.Equal((4, 4), (left, inBag));
		}

		// Undo and redo of housing edits: an undo steps back one command, a new command drops what was undone, the history
		// keeps the last ten.
		[Fact]
		public void HousingEditHistoryUndoesRedoesAndKeepsTen()
		{
			var log = new System.Collections.Generic.List<string>();
			var list = new HousingEditCommandList();
			for (int i = 1; i <= 12; i++)
			{
				list.Invoke(new Step(log, i));
			}
			list.Undo();
			list.Undo();
			list.Redo();
			list.Invoke(new Step(log, 13));
			bool redoAfterNew = list.CanRedo();
			for (int i = 0; i < 12; i++)
			{
				list.Undo();
			}
			Assert.Equal("undo 12,undo 11,redo 11,undo 13,undo 11,undo 10,undo 9,undo 8,undo 7,undo 6,undo 5,undo 4,undo 3", string.Join(",", log.FindAll(l => !l.StartsWith("do"))));
			Assert.False(redoAfterNew);
			Assert.False(list.CanUndo());
		}

		// Room entries: a visit starts no edit mode; an edit entry starts it once on arrival; a second entry is refused while
		// one waits for the server's answer; leaving the housing forgets a pending edit entry.
		[Fact]
		public void HousingEditStartsOnlyOnceFromAnEditEntry()
		{
			var housing = new HousingManager();
			bool visit = housing.StartHousingVisit(2);
			bool second = housing.StartHousingEdit(1);
			bool visitEdits = housing.TakeEditEntry();
			housing.Clear();
			housing.StartHousingEdit(1);
			bool first = housing.TakeEditEntry(), again = housing.TakeEditEntry();
			housing.StartHousingEdit(1);
			housing.Clear();
			bool afterLeaving = housing.TakeEditEntry();
			housing.Clear();

			Assert.Equal((true, false, false), (visit, second, visitEdits));
			Assert.Equal((true, false, false), (first, again, afterLeaving));
		}

		class Step : IHousingEditCommand
		{
			readonly System.Collections.Generic.List<string> _log;
			readonly int _n;
			public Step(System.Collections.Generic.List<string> log, int n) { _log = log; _n = n; }
			public void Invoke() => _log.Add("do " + _n);
			public void Undo() => _log.Add("undo " + _n);
			public void Redo() => _log.Add("redo " + _n);
		}

		static CasinoRouletteBetPointParameter Bet(BettingRule rule, int index)
		{
			return new CasinoRouletteBetPointParameter { rule = rule, index = (byte)index };
		}

		[Fact]
		public void RouletteBetsPayByWhatTheyCover()
		{
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Single, 17), 17));
			Assert.Equal(36, RouletteUtility.GetRateByBettingRule(BettingRule.Single));
			// 0 loses every bet but a single on 0
			Assert.False(RouletteUtility.GetIsHit(Bet(BettingRule.Black, 0), 0));
			Assert.False(RouletteUtility.GetIsHit(Bet(BettingRule.Even, 0), 0));
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Single, 0), 0));
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Red, 0), 32));
			Assert.Equal(2, RouletteUtility.GetRateByBettingRule(BettingRule.Red));
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.DozenThird, 0), 36));
			Assert.Equal(3, RouletteUtility.GetRateByBettingRule(BettingRule.ColumnRight));
			// corner 0 covers 1, 2, 4, 5
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Corner, 0), 5));
			Assert.False(RouletteUtility.GetIsHit(Bet(BettingRule.Corner, 0), 3));
			Assert.Equal(9, RouletteUtility.GetRateByBettingRule(BettingRule.Corner));
		}

		[Fact]
		public void RouletteTapOnAnAreaBetsOnThatArea()
		{
			foreach (var (rule, index) in new[] { (BettingRule.Single, 23), (BettingRule.Single, 0), (BettingRule.Corner, 7),
				(BettingRule.VerticalSplit, 10), (BettingRule.HorizontalSplit, 5), (BettingRule.Street, 4), (BettingRule.Line, 9),
				(BettingRule.DozenSecond, 0), (BettingRule.Odd, 0), (BettingRule.ColumnCenter, 0) })
			{
				Vector3 at = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(rule, index);
				Assert.True(RouletteUtility.GetBetPointByTapPosition(at, out var bet));
				Assert.Equal(rule, bet.rule);
				Assert.Equal(index, bet.index);
			}
			Assert.False(RouletteUtility.GetBetPointByTapPosition(RouletteUtility.AREA_CENTER + new Vector3(2f, 0f, 0f), out _));
		}

		[Fact]
		public void CardDeckIsCompleteWithFiveCardsAndComparesByCards()
		{
			var deck = new AlstCardDeck();
			for (int id = 1; id <= 6; id++)
			{
				deck.AddCardByCardID(id);
			}
			Assert.True(deck.GetIsDeckCompleted());
			Assert.False(deck.GetIsContainsByCardID(6));
			var copy = new AlstCardDeck(deck);
			Assert.False(copy.GetIsDifference(deck));
			copy.RemoveCardByCardID(3);
			Assert.False(copy.GetIsDeckCompleted());
			Assert.True(copy.GetIsDifference(deck));
		}

		[Fact]
		public void FishRecordEarnsACrownAtTheEndsOfItsRange()
		{
			Assert.Equal(FishingUtil.FishSizeRank.Gold, FishingUtil.CalcSizeRankLarge(500, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.Normal, FishingUtil.CalcSizeRankLarge(470, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.None, FishingUtil.CalcSizeRankLarge(300, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.Gold, FishingUtil.CalcSizeRankSmall(100, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.None, FishingUtil.CalcSizeRankSmall(0, 100, 500));
		}

		[Fact]
		public void HousingGridNumbersAndTurnsRoundTrip()
		{
			var size = new HousingGridPosition(HousingUtility.HousingRoomGradeToSizeFlag(HousingRoomGrade.Small));
			Assert.Equal(10, size.X);
			var pos = new HousingGridPosition(3, 2, 7);
			int n = HousingUtility.GridPositionToObjPosNumber(pos, size);
			var back = HousingUtility.ObjPosNumberToGridPosition(n, size);
			Assert.Equal((3, 2, 7), (back.X, back.Y, back.Z));
			// a 2x1x1 shape turned four quarter turns is itself again, turned once it lies along Z
			var shape = new HousingObjectShapeData(2, 1, 1);
			var once = HousingUtility.RotationShape(shape, 1);
			Assert.Equal((0, 1), (once.maxPosX, once.maxPosZ));
			var full = HousingUtility.RotationShape(shape, 4);
			Assert.Equal((1, 0), (full.maxPosX, full.maxPosZ));
			Assert.False(HousingUtility.IsInGrid(new HousingGridPosition(9, 0, 0), shape, size));
			Assert.True(HousingUtility.IsInGrid(new HousingGridPosition(8, 0, 0), shape, size));
		}
	}
}
