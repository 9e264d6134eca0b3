using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 26, 33, 37, 39, 44: the community menu (friends, bond, party) from the side panel, trade and duel with another player
	// touched in the field, and the rules their screens rest on.
	[Collection("GameMain")]
	public class SocialTests
	{
		static Transform _panel;

		// A screen of the field's canvas (the side panel's, 14) by name, else the newest one.
		static GameObject Screen(string name = null)
		{
			return (name != null ? _panel.Find(name) : _panel.GetChild(_panel.childCount - 1)).gameObject;
		}

		// A list's first item (scroll area, table view, content, item, its image).
		static GameObject FirstItem(GameObject list) { return list.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject; }

		// A click as the player program delivers it: the hit of the root canvas's camera at the object's screen point (table views check it).
		static void Click(GameObject go)
		{
			Play.Click(go);
			Play.Frames(30);
		}

		static void ClickText(string text)
		{
			Play.ClickText(text);
			Play.Frames(30);
		}

		static string Texts(GameObject go)
		{
			return string.Join("|", Array.ConvertAll(go.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text));
		}

		// A popup's Yes button (the menu's own popup), once the menu has it (a server's answer may bring either).
		static void Yes(Func<object> menu, string popup, int button = (int)PopupWindowWithNoYes.StateId.Yes)
		{
			UIPopupWindow window = null;
			Play.Until(null, () => menu() != null && (window = (UIPopupWindow)Play.Get(menu(), popup)) != null);
			Play.Frames(10);	// the menu polls it from its next state on
			Play.Click(window.getButton(button).getObjButton().gameObject);
			Play.Frames(30);
		}

		// The texts on the screen (a popup's among them).
		static string Shown()
		{
			return "|" + string.Join("|", Array.ConvertAll(Array.FindAll(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy), t => t.text)) + "|";
		}

		// The 选择 of the trade list's row of an item (by its shown name).
		static void TradeRow(string item)
		{
			Click(Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == item && t.gameObject.activeInHierarchy).transform.parent.GetChild(17).gameObject);
		}

		// The trade window's first button (注册, then 交易).
		static void TradeButton(object trade)
		{
			Play.Click(((UIFieldTradeOPCWindow)Play.Get(trade, "_uiTradeWindow")).getButton(0).getObjButton().gameObject);
		}

		// A tap on Beno (or another player) through the touch panel (at his point on the field camera's screen): his menu.
		static void TapBeno(FieldMain field, string name = "Beno")
		{
			_panel = field.fieldContext.uiField.getCanvasManager().canvasTransform;
			Play.Frames(10);
			Camera ui = _panel.parent.GetComponent<Canvas>().worldCamera;
			var tap = new PointerEventData(EventSystem.current) { position = CameraManager.Camera.WorldToScreenPoint(GameObject.Find(name).transform.position), clickCount = 1 };
			tap.pointerPressRaycast = new RaycastResult { gameObject = field.uiTouchPanel.gameObject, module = ui.GetComponent<BaseRaycaster>() };
			ExecuteEvents.Execute(field.uiTouchPanel.gameObject, tap, ExecuteEvents.pointerClickHandler);
			Play.Frames(30);
		}

		// The side panel's Friend button: the community menu (friend, bond and party buttons).
		static CommunityMenuMain OpenCommunity(FieldMain field)
		{
			_panel = field.fieldContext.uiField.getCanvasManager().canvasTransform;
			Play.SideMenu(field, "好友");
			Play.Frames(30);
			return field.sceneList.communityMenu;
		}

		[Fact]
		public void FriendTalkShowsTheFriendsUnreadLineAndClosesBackToTheField()
		{
			FieldMain field = Play.ToField(out GameMain main);
			CommunityMenuMain community = OpenCommunity(field);
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 聊天
			string list = Texts(Screen("FriendList"));
			Click(FirstItem(Screen("FriendList").transform.Find("SimpleButtonListMenu").gameObject));	// Beno
			string talk = Texts(Screen("FriendTalk"));
			Click(Screen("FriendTalk").transform.GetChild(0).GetChild(5).GetChild(2).gameObject);	// its close button
			Click(Screen("FriendList").transform.GetChild(0).GetChild(5).GetChild(2).gameObject);
			ClickText("返回");
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.NotNull(community);
			Assert.Contains("Beno", list);
			Assert.Contains("Beno|", talk);
			Assert.Contains("你好！今晚一起打副本吗？", talk);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		[Fact]
		public void PartyMemberLeavesThroughTheServer()
		{
			FieldMain field = Play.ToField(out GameMain main);
			CommunityMenuMain community = OpenCommunity(field);
			ClickText("队伍");
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 队伍成员
			GameObject partyList = Screen();
			string members = Texts(partyList);
			// Rika's own row offers leaving; Yes sends it and the alert tells the result.
			Click(partyList.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(2).gameObject);
			Yes(() => Play.Get(community, "_partyMenuMain"), "_confirm");
			string left = Shown();
			Play.Stop(main);

			Assert.Contains("Aira|ID：101", members);
			Assert.Contains("Rika|ID：102|战士 Lv1　晨曦镇|退出", members);
			Assert.Contains("|已退出队伍。|", left);
			Assert.DoesNotContain("c-0002", GameServer.Server.PartyMembers());
		}

		[Fact]
		public void BondActivityStopsThroughTheServer()
		{
			FieldMain field = Play.ToField(out GameMain main);
			CommunityMenuMain community = OpenCommunity(field);
			ClickText("羁绊");
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 切换羁绊
			string bonds = Texts(Screen("BondList"));
			Click(Screen("BondList").transform.GetChild(1).GetChild(0).GetChild(0).GetChild(9).gameObject);	// 停止活动
			Yes(() => Play.Get(community, "_bondMenuMain"), "confirmWindow");
			string stopped = Shown();
			Play.Stop(main);

			Assert.Contains("Dawn|Lv|停止活动", bonds);
			Assert.Contains("|已停止在羁绊“Dawn”中的活动。|", stopped);
			Assert.False(field.userData.activeBondData.IsActiveBond());
		}

		[Fact]
		public void SidePanelPageTwoBondListsTheBondAndItsBackClosesIt()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.SideMenu(field, "其他");
			Play.Frames(20);
			Play.ClickText("羁绊", GameObject.Find("SidePanelController").transform);	// not the chat log's tab
			Play.Frames(30);
			string bonds = Shown();
			Transform panels = GameObject.Find("SidePanelController").transform;
			Play.Click(panels.GetChild(panels.childCount - 1).GetChild(8).GetChild(2).gameObject);	// the bond menu's own panel: 返回
			Play.Frames(30);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Contains("|Dawn|Lv|停止活动|", bonds);
			Assert.NotEqual(FieldState.BondMenuMode, state);
		}

		[Fact]
		public void TouchedPlayerTradesAnItemThroughTheServer()
		{
			FieldMain field = Play.ToField(out GameMain main);
			// a tap on Beno through the touch panel (at his point on the field camera's screen) opens his menu
			TapBeno(field);
			string menu = Shown();
			ClickText("交易");
			// Beno accepts; Rika gives 兽骨 (its row's select button), he offers a potion; both confirm
			TradeRow("兽骨");
			object trade = field.sceneList.tradeOPCMenuMain;
			TradeButton(trade);
			Play.Frames(30);
			TradeButton(trade);
			Play.Frames(30);
			string done = Shown();
			Yes(() => trade, "_popupWindow", 0);
			FieldState state = field.GetState();
			ItemBag bag = field.userData.inventory.bag;
			Play.Stop(main);

			Assert.Contains("|战士 Lv5　Beno|", menu);
			Assert.Contains("|交易完成。|", done);
			Assert.Equal(0, bag.CheckExistCountByMstId(100002));
			Assert.Equal(6, bag.CheckExistCountByMstId(100001));
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// The amount popup of a stack (鱼饵) goes to its row: a tap on 兽骨's row while it is open changes nothing, its 注册 gives one bait.
		[Fact]
		public void TradeAmountGoesToTheRowItsPopupWasOpenedFor()
		{
			FieldMain field = Play.ToField(out GameMain main);
			TapBeno(field);
			ClickText("交易");
			TradeRow("鱼饵");
			TradeRow("兽骨");
			object trade = field.sceneList.tradeOPCMenuMain;
			Yes(() => trade, "_uiPopupSelectingMoneyWindow", 1);	// 注册
			TradeButton(trade);
			Play.Frames(30);
			TradeButton(trade);
			Play.Frames(30);
			string done = Shown();
			Yes(() => trade, "_popupWindow", 0);
			ItemBag bag = field.userData.inventory.bag;
			Play.Stop(main);

			Assert.Contains("|交易完成。|", done);
			Assert.Equal((1, 2), (bag.CheckExistCountByMstId(100002), bag.CheckExistCountByMstId(100003)));
		}

		// Won, or lost when Rika has only the hit points of Beno's first strike back (15): either way the exit menu takes her back.
		[Theory]
		[InlineData(100, "|决斗胜利！|")]
		[InlineData(15, "|决斗失败……|")]
		public void AcceptedDuelIsFoughtOnThePvPFieldAndItsExitMenuReturnsToTheField(int hitPoint, string outcome)
		{
			FieldMain field = Play.ToField(out GameMain main);
			var battle = System.Text.Json.Nodes.JsonNode.Parse(GameServer.Server.World.battle.GetRawText());
			battle["hitPoint"] = hitPoint;
			GameServer.Server.World.battle = System.Text.Json.JsonDocument.Parse(battle.ToJsonString()).RootElement;
			TapBeno(field);
			Play.Choose("决斗");
			Yes(() => field.sceneList.duelMenu, "uiDuelPopup");
			// the server moves both to the PvP field and starts the duel there
			Play.Until(main, () => field.sceneList.battle != null && field.sceneList.battle.uiBattle != null
				&& field.sceneList.battle.uiBattle.uiControlPanel.uiSkillPanel[0].getPanelStep() == UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE);
			int pvpMap = field.fieldContext.mapManager.mapId;
			for (int i = 0; i < 6 && field.sceneList.battle != null; i++)
			{
				Click(_panel.GetChild(19 + 8 * (i % 2)).gameObject);	// the first and second skill panels
			}
			Play.Frames(20);
			string exit = Shown();
			Yes(() => field.sceneList.pvpExitMenu, "uiPopup");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			int back = field.fieldContext.mapManager.mapId;
			Play.Stop(main);

			Assert.Equal(1003, pvpMap);
			Assert.Contains(outcome, exit);
			Assert.Contains("|要离开决斗场，回到原来的地方吗？|", exit);
			Assert.Equal(1001, back);
		}

		// Beno's menu: 邀请加入羁绊 (Rika leads Dawn) sends BondInvite, the server as Beno accepts and he joins; 加为好友 sends
		// FriendAttract, refused as he is already her friend.
		[Fact]
		public void TouchedPlayerJoinsTheBondAndIsAlreadyAFriend()
		{
			FieldMain field = Play.ToField(out GameMain main);
			TapBeno(field);
			Play.Choose("邀请加入羁绊");
			Play.Until(main, () => Shown().Contains("|已邀请Beno加入羁绊。|"));	// the server's answer
			string invited = Shown();
			Yes(() => field.sceneList.bondInviteMenu, "_alert", 0);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			TapBeno(field);
			Play.Choose("加为好友");
			Play.Until(main, () => Shown().Contains("|对方已经是你的好友了。|"));
			string refused = Shown();
			Yes(() => field.sceneList.friendRegist, "uiPopupMsg", 0);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			FieldState state = field.GetState();
			bool friend = field.userData.friendListData.IsFriend(2);
			Play.Stop(main);

			Assert.Contains("|已邀请Beno加入羁绊。|", invited);
			Assert.Contains("entrant-2", GameServer.Server.BondMembers());
			Assert.Contains("|对方已经是你的好友了。|", refused);
			Assert.True(friend);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Another connected player (Aira, on a second connection) steps beside Rika (or to the spot given), once Rika's field shows her.
		internal static PeerConnection Aira(GameMain main, FieldMain field, EventPacketQueue queue, out Func<bool> pump, Vector3? at = null)
		{
			PeerConnection other = NetworkTests.OtherOnMap(queue, out pump);
			Func<bool> step = pump;
			other.Send(new MoveReq(at ?? new Vector3(1f, 0f, 1f), 0f, MoveInterpolation.Walk));
			Play.Until(main, () => step() || field.fieldContext.characterManager.GetUserById(101) != null);
			return other;
		}

		// Job 26: Aira asks Rika to be friends: Rika's screen tells of the follower; Rika asks back from Aira's menu (which shows
		// Aira's mood; tapped on the start spot, where Rika's partner Lily stands too) and both have the friend. Aira's line shows
		// in Rika's talk with her and Rika's answer reaches Aira; Rika then removes her.
		[Fact]
		public void ConnectedPlayersBecomeFriends()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = Aira(main, field, queue, out Func<bool> pump, Vector3.zero);	// a step on the start spot
			other.Send(new FriendMoodChangeReq("晚上好"));
			other.Send(new FriendAttractReq(102));
			Play.Until(main, () => pump() || field.GetState() == FieldState.CommunityConfirmMode);
			Play.Frames(10);
			string notice = Shown();
			ClickText("OK");
			TapBeno(field, "Aira");
			var asked = (TargetOPCData)Play.Get(field.sceneList.targetOPCMenu, "_selectCharacter");
			Play.Until(main, () => asked.mood == "晚上好");
			Play.Choose("加为好友");
			FriendDifferenceEvent heard = null;
			Play.Until(main, () => pump() || ((heard = queue.PopEventPacket<FriendDifferenceEvent>(EventCode.FriendDifference) ?? heard) != null && heard.Friend.BaseParam.State == FriendState.Friend && field.userData.friendListData.IsFriend(101)));
			Yes(() => field.sceneList.friendRegist, "uiPopupMsg", 0);
			other.Send(new FriendTalkReq { FriendId = 2, PartnerId = 102, Message = "Hi Rika" });	// their friend id: after the world's Beno
			Play.Until(main, () => pump() || field.GetState() == FieldState.WalkNormal);
			OpenCommunity(field);
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 聊天
			Click(FirstItem(Screen("FriendList").transform.Find("SimpleButtonListMenu").gameObject));	// Aira, the newest
			Play.Until(main, () => pump() || Texts(Screen("FriendTalk")).Contains("Hi Rika"));
			Play.Click(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.ForegroundTop).canvasTransform.Find("InputBar").GetChild(1).Find("TextField").gameObject);	// its input bar
			Play.Keys("See you");
			FriendTalkPushNoticeEvent line = null;
			Play.Until(main, () => pump() || (line = queue.PopEventPacket<FriendTalkPushNoticeEvent>(EventCode.FriendTalkPushNotice) ?? line) != null && line.Talk.Message == "See you");
			Click(Screen("FriendTalk").transform.GetChild(0).GetChild(5).GetChild(2).gameObject);	// the windows' close buttons
			Click(Screen("FriendList").transform.GetChild(0).GetChild(5).GetChild(2).gameObject);
			ClickText("解除好友");
			Click(FirstItem(Screen("FriendList").transform.Find("SimpleButtonListMenu").gameObject));
			ClickText("是");
			Play.Until(main, () => Shown().Contains("|已与Aira解除好友关系。|"));
			bool friend = field.userData.friendListData.IsFriend(101);
			FriendDifferenceEvent told = null;
			Play.Until(main, () => pump() || (told = queue.PopEventPacket<FriendDifferenceEvent>(EventCode.FriendDifference) ?? told) != null && told.Request == FriendRequest.Relation);
			other.Send(new FriendTalkReq { FriendId = 2, PartnerId = 102, Message = "Still there" });
			FriendRefusalEvent refused = null;
			Play.Until(main, () => pump() || (refused = queue.PopEventPacket<FriendRefusalEvent>(EventCode.FriendRefusal)) != null);
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Contains("|Aira : ID 101|", notice);
			Assert.Equal("Rika", heard.Friend.BaseParam.Name);
			Assert.Equal(FriendTalkParam.ReadState.IsUnRead, line.Talk.readState);
			Assert.False(friend);
			Assert.Equal(FriendState.Refused, told.Friend.BaseParam.State);
			Assert.Equal(FriendRequest.Talk, refused.Request);
		}

		// Job 37: Yui (a third connection) invites Rika, who is in Aira's party: refused. Aira, out of the party, invites Rika: Rika's
		// screen asks her to join (PartyJoinMenuMode; Yui's invite while it asks: busy); 是 joins Aira's party and Aira is told. Aira removes her: Rika is told (out of a party), her party list
		// then 还没有加入队伍.
		[Fact]
		public void ConnectedPlayerInvitesToTheParty()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = Aira(main, field, queue, out Func<bool> pump);
			PeerConnection yui = NetworkTests.OtherOnMap(queue, out Func<bool> yuiPump, "norvelinpf_13800000004");
			yui.Send(new PartyInviteReq(102));
			PartyInviteEvent refused = null;
			Play.Until(main, () => yuiPump() || (refused = queue.PopEventPacket<PartyInviteEvent>(EventCode.PartyInvite)) != null);
			other.Send(new PartyLeaveReq(101));
			other.Send(new PartyInviteReq(102));
			Play.Until(main, () => pump() || field.GetState() == FieldState.PartyJoinMenuMode);
			yui.Send(new PartyInviteReq(102));
			PartyInviteEvent busy = null;
			Play.Until(main, () => pump() || yuiPump() || (busy = queue.PopEventPacket<PartyInviteEvent>(EventCode.PartyInvite) ?? busy)?.Result == PartyOperationResult.IsBusy);
			yui.DisconnectNow();
			Play.Frames(10);
			string asked = Shown();
			ClickText("是");
			PartyInfoEvent heard = null;
			Play.Until(main, () => pump() || (heard = queue.PopEventPacket<PartyInfoEvent>(EventCode.PartyInfo) ?? heard)?.Type == PartyNotifyType.Join && Shown().Contains("|已加入队伍。|"));
			long joined = field.userData.currentPartyId;
			other.Send(new PartyLeaveReq(102));
			Play.Until(main, () => pump() || field.userData.currentPartyId == 0);
			ClickText("OK");	// 已加入队伍。
			OpenCommunity(field);
			ClickText("队伍");
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 队伍成员
			Play.Until(main, () => pump() || Texts(Screen()).Contains("还没有加入队伍"));
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Equal(PartyOperationResult.AlreadyJoinParty, refused.Result);
			Assert.Contains("|Aira邀请你加入队伍。|", asked);
			Assert.Equal((PartyNotifyType.Join, "Rika"), (heard.Type, heard.PlayerName));
			Assert.NotEqual(0, joined);
			Assert.Empty(GameServer.Server.PartyMembers());
		}

		// Job 39: Aira asks Rika to trade: Rika's screen asks (the asked side of the trade menu); after 是 Aira offers a potion and 150
		// gold, Rika gives 兽骨, both confirm and the items and gold change bags (the potion onto Rika's stack).
		[Fact]
		public void ConnectedPlayerTradesWithRika()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = Aira(main, field, queue, out Func<bool> pump);
			other.Send(new DealingStartReq(102));
			Play.Until(main, () => pump() || field.GetState() == FieldState.TradeWithOtherPlayer && Shown().Contains("|Aira向你申请交易，要交易吗？|"));
			object trade = field.sceneList.tradeOPCMenuMain;
			Yes(() => trade, "_popupWindow");
			DealingStateEvent state = null;
			Func<DealingState, bool> heard = s => { pump(); for (DealingStateEvent e; (e = queue.PopEventPacket<DealingStateEvent>(EventCode.DealingState)) != null; ) state = e; return state != null && state.dealingState == s; };
			Play.Until(main, () => heard(DealingState.ItemChoice));
			other.Send(new DealingItemChoiceReq(state.DealingId, new TradePacketParameter { itemDatas = new[] { new ItemDataPacketParameter { itemUniqueId = 1, itemId = 100001, itemStack = 1, Custom = new ItemCustomBase[0], obtainedTime = new DateTimePacket(0), usedTime = new DateTimePacket(0) } }, gold = 150 }));
			other.Send(new DealingProgressReq(state.DealingId, DealingState.ItemChoice));
			Play.Until(main, () => pump() || Play.Get(trade, "_subState").ToString() == "SelectingTradeItem");
			Play.Frames(10);
			TradeRow("兽骨");
			TradeButton(trade);	// 注册
			Play.Until(main, () => heard(DealingState.ExecuteButton));
			TradeButton(trade);	// 交易
			other.Send(new DealingProgressReq(state.DealingId, DealingState.ExecuteButton));
			Play.Until(main, () => pump() || Shown().Contains("|交易完成。|"));
			Play.Until(main, () => heard(DealingState.Completion));
			ItemBag bag = field.userData.inventory.bag;
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Equal(0, bag.CheckExistCountByMstId(100002));
			Assert.Equal(6, bag.GetItemDataByMstId(100001).stack);
			Assert.Equal(1150, field.userData.inventory.gold.money);
		}

		// Job 44: Aira challenges Rika: Rika's screen asks (the duel menu's accepting side); 是 takes both to the PvP field's duel
		// (Aira, following, is not told Rika left; Rika's panels are her deck's, a used one given the deck's next).
		// Rika's blow reaches Aira; Aira's blows (40, 40, 25) take Rika's own 100 hit points and she loses. Back on map 1001 each
		// is shown the other.
		[Fact]
		public void ConnectedPlayerChallengesRikaToADuel()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = Aira(main, field, queue, out Func<bool> pump);
			other.Send(new TryPvPBattleReq(102));
			Play.Until(main, () => pump() || field.GetState() == FieldState.DuelMenuMode && Shown().Contains("|Aira（Lv1）向你申请决斗，要接受吗？|"));
			Yes(() => field.sceneList.duelMenu, "uiDuelPopup");
			ApplyPvPBattleInfoEvent heard = null;
			Play.Until(main, () => pump() || (heard = queue.PopEventPacket<ApplyPvPBattleInfoEvent>(EventCode.ApplyPvPBattleInfo) ?? heard) != null && field.sceneList.battle != null);
			int map = field.fieldContext.mapManager.mapId;
			BattleMain battle = field.sceneList.battle;
			Play.Until(main, () => battle.uiBattle != null && battle.uiBattle.uiControlPanel.uiSkillPanel[0].getPanelStep() == UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE);
			int[] skills = Array.FindAll(Array.ConvertAll(battle.uiBattle.uiControlPanel.uiSkillPanel, p => p.getSkillId()), id => id != 0);
			_panel = field.fieldContext.uiField.getCanvasManager().canvasTransform;
			Click(_panel.GetChild(19).gameObject);	// her first skill panel
			ActionEvent blow = null;
			Play.Until(main, () => pump() || (blow = queue.PopEventPacket<ActionEvent>(EventCode.Action)) != null);
			FieldLeavingEvent left = queue.PopEventPacket<FieldLeavingEvent>(EventCode.FieldLeaving);	// Aira, following Rika to the PvP field, is not told she left
			other.Send(new BattleSelectReq(101, 2, 102, 0, 0, false, false));
			Play.Until(main, () => pump() || battle.GetCharacterById(102)?.hitPoint == 60);
			Play.Until(main, () => pump() || battle.uiBattle.uiControlPanel.uiSkillPanel[0].getPanelStep() == UIBattleSkillPanel.SKILLPANEL_STEP.SELECTABLE);
			int next = battle.uiBattle.uiControlPanel.uiSkillPanel[0].getSkillId();
			other.Send(new BattleSelectReq(101, 2, 102, 0, 0, false, false));
			other.Send(new BattleSelectReq(101, 1, 102, 0, 0, false, false));
			Play.Until(main, () => pump() || Shown().Contains("|决斗失败……|"));
			Yes(() => field.sceneList.pvpExitMenu, "uiPopup");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && field.fieldContext.mapManager.mapId == 1001);
			queue.EventList.Clear();
			other.Send(new ReplaceFieldReq(1001, new Vector3(1f, 0f, 1f), 0f));	// Aira leaves the PvP field too
			FieldEntrantEvent rika = null;
			Play.Until(main, () => pump() || field.fieldContext.characterManager.GetUserById(101) != null && (rika = queue.PopEventPacket<FieldEntrantEvent>(EventCode.FieldEntrant) ?? rika) != null && rika.objectId == 102);
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Equal(ApplyPvPBattleInfoReason.Success, heard.PvPReason);
			Assert.Equal(1003, map);
			Assert.Equal((102, 101), (blow.attackerId, blow.targetId));
			Assert.Null(left);
			Assert.Equal(new[] { 1, 2, 3 }, skills);	// her deck's 斩击 重击 快击
			Assert.Equal(4, next);	// the used 斩击's panel takes the deck's next 轻击
		}

		// Job 33: the bond clerk's 创建羁绊 (Rika out of the world's bond): the default name is refused, and after the alert's OK the
		// name window shows again; a typed name creates the bond.
		[Fact]
		public void BondClerkCreatesABondAfterTheDefaultNameIsRefused()
		{
			FieldMain field = Play.ToField(out GameMain main, started: () => GameServer.Server.BondMembers().Clear());
			Play.Walk('a', 150);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => Shown().Contains("|要做什么？|"));
			Play.Frames(20);
			ClickText("创建羁绊");
			ClickText("注册");
			Play.Until(main, () => Shown().Contains("|请给羁绊取一个新名字。|"));
			ClickText("OK");
			string again = Shown();
			ClickText("新羁绊");	// the name field takes the keyboard
			Play.Keys("Moon");
			Play.Frames(10);
			ClickText("注册");
			Play.Until(main, () => Shown().Contains("|已创建羁绊“Moon”。|"));
			ClickText("OK");
			OpenCommunity(field);
			ClickText("羁绊");
			Click(FirstItem(Screen("SimpleButtonListMenu")).transform.parent.parent.GetChild(7).GetChild(0).gameObject);	// 羁绊留言
			Play.Click(Screen("InputBar").transform.GetChild(1).Find("TextField").gameObject);
			Play.Keys("Hello");
			Play.Until(main, () => Texts(Screen("BondMessage")).Contains("Hello"));	// Moon's own notes answered
			Play.Stop(main);

			Assert.Contains("|请输入羁绊的名字。|新羁绊|", again);
		}

		// Job 33: Aira and Rika out of the world's bond; Aira creates one (an empty name is refused as a used one); Rika answers 否 to
		// the Recruiter's offer of Yui's Sun, then Aira invites her: Rika's screen asks (the bond's accepting side; a second invite opens no second one); 是 joins her to it (her status names
		// it). Aira removes her: Rika is told, her status names no bond and her bond list says she is in none; Aira's Moon recruiting on
		// its own, the Recruiter offers it to Rika, who joins it again: her status names it.
		[Fact]
		public void ConnectedPlayerInvitesToHerNewBond()
		{
			FieldMain field = Play.ToField(out GameMain main, started: () => GameServer.Server.BondMembers().Clear());
			var queue = new EventPacketQueue();
			PeerConnection other = Aira(main, field, queue, out Func<bool> pump);
			other.Send(new BondCreateReq(string.Empty));
			other.Send(new BondCreateReq("Moon"));
			Play.Until(main, () => pump() || queue.PopEventPacket<BondGetActiveEvent>(EventCode.BondGetActive) != null);
			var yuiQueue = new EventPacketQueue();
			PeerConnection yui = NetworkTests.OtherOnMap(yuiQueue, out Func<bool> yuiPump, "norvelinpf_13800000004");
			yui.Send(new BondCreateReq("Sun"));
			yui.Send(new AutoBondModeChangeReq(3, AutoBondModeChangeType.AutoInviteOn));
			Play.Until(main, () => yuiPump() || yuiQueue.PopEventPacket<BondRecruitmentEvent>(EventCode.BondRecruitment) != null);
			Play.Walk('a', 180);	// to the Recruiter: Yui's Sun recruits on its own; she answers 否 to its offer, then Aira invites her to Moon
			void Recruiter(string bond, string answer)
			{
				Play.Click(GameObject.Find("FieldTouchPanel"));
				Play.Until(main, () => Shown().Contains("|要寻找正在招募成员的羁绊吗？|"));
				Play.Frames(10);
				ClickText("是");
				Play.Until(main, () => Shown().Contains("|羁绊“" + bond + "”邀请你加入：|"));
				Play.Frames(10);
				ClickText(answer);
			}
			Recruiter("Sun", "否");
			Play.Until(main, () => pump() || field.GetState() == FieldState.WalkNormal);
			other.Send(new BondInviteReq(102, 2));
			other.Send(new BondInviteReq(102, 2));
			Play.Until(main, () => pump() || field.GetState() == FieldState.BondAcceptInviteMode && Shown().Contains("|收到羁绊“Moon”的邀请。要加入吗？|"));
			Yes(() => field.sceneList.bondAcceptInviteMenu, "_confirm");
			Play.Until(main, () => Shown().Contains("|已加入羁绊“Moon”。|") && field.userData.activeBondData.activeBondID == 2);
			bool leads = field.userData.activeBondData.IsLeader();
			// the side panel's 状态 (its bond name), closed by its 返回
			string Status()
			{
				Play.StatusMenu(main, field);
				string shown = Shown();
				Play.SidePanelButton("返回");
				Play.Until(main, () => pump() || field.GetState() == FieldState.WalkNormal);
				return shown;
			}
			ClickText("OK");
			string named = Status();
			other.Send(new BondExpulsionReq(102, 2));
			Play.Until(main, () => pump() || !field.userData.activeBondData.IsActiveBond());
			string status = Status();
			OpenCommunity(field);
			ClickText("羁绊");
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 切换羁绊, the only row left
			Play.Until(main, () => Shown().Contains("|你还没有加入任何羁绊。|"));
			ClickText("OK");
			Play.SidePanelButton("关闭");
			Play.Until(main, () => pump() || field.GetState() == FieldState.WalkNormal);
			other.Send(new AutoBondModeChangeReq(2, AutoBondModeChangeType.AutoInviteOn));
			Play.Until(main, () => pump() || queue.PopEventPacket<BondRecruitmentEvent>(EventCode.BondRecruitment) != null);
			Recruiter("Moon", "是");
			Play.Until(main, () => Shown().Contains("|已加入羁绊。|") && field.userData.activeBondData.activeBondID == 2);
			ClickText("OK");
			string again = Status();
			other.DisconnectNow();
			yui.DisconnectNow();
			Play.Stop(main);

			Assert.Equal(BondCreateEvent.BondCreateResult.ERROR_EXISTS, queue.PopEventPacket<BondCreateEvent>(EventCode.BondCreate).Result);
			Assert.False(leads);
			Assert.Contains("|Moon|", named);
			Assert.DoesNotContain("|Moon|", status);
			Assert.Contains("|Moon|", again);
		}

		static FriendParameter Friend(int friendId, int partnerId, FriendState state, int day, int unread = 0)
		{
			var p = new FriendParameter();
			p.BaseParam = new FriendBaseParameter { FriendId = friendId, PartnerId = partnerId, State = state, Name = "f" + friendId };
			p.InOutTime = new DateTimePacket(new DateTime(2026, 1, day).Ticks);
			p.ServerIndex = 0;
			p.UnreadNumber = unread;
			return p;
		}

		[Fact]
		public void FriendListSortsByLastPlayNewestFirstAndTracksMutualFriends()
		{
			var list = new FriendListData();
			list.SetList(new[] { Friend(1, 101, FriendState.Friend, 3), Friend(2, 102, FriendState.Follow, 9), Friend(3, 103, FriendState.Friend, 6, 4) });

			var ui = list.CreateUIList(0, FriendListSortType.InOutDateDesc);
			Assert.Equal(new[] { 2, 3, 1 }, ui.ConvertAll(d => d.FriendID).ToArray());
			Assert.Equal(4, ui[1].UnReadMsgNum);
			Assert.Equal(UIFriendListData.LoginStatus.Logout, ui[0].LoginState);

			// Only mutual friends count, by character id.
			Assert.True(list.IsFriend(101));
			Assert.False(list.IsFriend(102));
			Assert.False(list.IsFriend(999));

			// A relation turned to Refused leaves the list; a new one is added; unread is reset.
			list.UpdateFriend(Friend(1, 101, FriendState.Refused, 3));
			list.UpdateFriend(Friend(4, 104, FriendState.Friend, 1));
			list.SetUnreadNum(3, 0);
			Assert.Null(list.GetByFriendId(1));
			Assert.True(list.IsFriend(104));
			Assert.Equal(0, list.GetByFriendId(3).UnReadNum);
		}

		[Fact]
		public void BlockListAndTalkQueues()
		{
			var block = new UserBlockListData();
			block.SetList(new[] { new CommunityContactBlockParameter { characterId = 7, characterName = "a" } }, 5);
			block.Add(8, "b");
			block.Add(8, "b");
			Assert.True(block.IsContains(7));
			Assert.Equal(2, block.blockList.Count);
			Assert.Equal(5, block.BlockUpperLimit);
			block.Remove(7);
			Assert.False(block.IsContains(7));

			// Talk lines queue per friend and come out in arrival order.
			var talk = new FriendTalkParamData();
			talk.PushData(1, new FriendTalkParam { TalkId = 10 });
			talk.PushData(2, new FriendTalkParam { TalkId = 20 });
			talk.PushData(1, new FriendTalkParam { TalkId = 11 });
			Assert.Equal(10, talk.PopData(1).TalkId);
			Assert.Equal(11, talk.PopData(1).TalkId);
			Assert.Null(talk.PopData(1));
			Assert.Equal(20, talk.PopData(2).TalkId);

			var bondTalk = new BondTalkParamData();
			bondTalk.PushData(new BondTalkParam { BTalkId = 5 });
			bondTalk.ClearParamList();
			Assert.Null(bondTalk.PopData());
		}

		[Fact]
		public void ActiveBondLeaderAndContributionState()
		{
			var active = new ActiveBondData();
			Assert.False(active.IsActiveBond());
			active.Set(12, BondRoleCategory.BOND_LEADER);
			Assert.True(active.IsLeader());
			active.Leave();
			Assert.False(active.IsActiveBond());
			Assert.False(active.IsLeader());

			var packet = new BondContributionInfoEvent { Result = true, needNextZell = 300, needNextPoint = 40 };
			packet.bond = new BondParameter { BondID = 12, Name = "b", BondLevel = 2, MaxBondLevel = 5, MemberCount = 3, MemberMax = 10, TotalContribution = 900, TotalPoint = 60 };
			var bond = new BondData();
			bond.FromPacket(packet);
			Assert.Equal(2, bond.bondLevel);
			Assert.Equal(900, bond.totalContribution);
			Assert.Equal(300, bond.needNextZell);
			Assert.Equal(40, bond.needNextPoint);
		}

		// Job 35: navi 其他, 团队奖励 lists the server's raid; 查看奖励 its rewards; 领取奖励 moves them to the present box, which opens
		// with the side panel back (the raid list hid it); the box's 返回 goes back to the navi menu's 其他 page.
		[Fact]
		public void RaidRewardFromTheNaviMenuGoesToThePresentBox()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.Frames(10);
			Play.NaviMenu(field, "其他");
			Play.Frames(30);
			Play.ClickText("团队奖励");
			RaidRewardMenuMain menu = null;
			Play.Until(main, () => (menu = field.sceneList.raidRewardMenu) != null && Play.Get(menu, "_state").ToString() == "RaidList");
			Play.Frames(20);
			string list = Shown();
			_panel = field.fieldContext.uiField.getCanvasManager().canvasTransform;
			Click(Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy && t.text == "查看奖励").gameObject);	// the table view takes it
			string rewards = Shown();
			ClickText("领取奖励");
			Play.Until(main, () => field.sceneList.presentBoxMenu != null && Play.Get(field.sceneList.presentBoxMenu, "_state").ToString() == "Update");
			int presents = field.userData.presentBox.GetItemCount();
			Play.Frames(10);
			string box = Shown();
			ImproveUISidePanelController side = field.fieldContext.uiField.uiImproveSidePanel;
			bool sidePanel = side.IsActive();
			Play.Frames(20);
			Play.ClickText("返回", side.GetCurrentSidePanel().GetBackButton().GetTransform());
			Play.Until(main, () => field.sceneList.presentBoxMenu == null && field.GetState() == FieldState.WalkNormal);
			bool other = side.IsActive() && Shown().Contains("|团队奖励|");
			Play.Stop(main);

			Assert.Contains("|参加人数 3|", list);
			Assert.Contains("|回复药 ×2|", rewards);
			Assert.Equal(4, presents);
			Assert.Contains("|2个|", box);	// the raid's 回复药 ×2, its own count
			Assert.True(sidePanel);
			Assert.True(other);
		}

		// To the field (and what is to be done there first), then the group finder.
		static FieldMain ToGroupFinder(out GameMain main, Action<GameMain, FieldMain> first = null)
		{
			FieldMain field = Play.ToField(out main);
			first?.Invoke(main, field);
			GroupFinder(main, field);
			return field;
		}

		// Page two's 成就, then the quest menu's 组队招募.
		static void GroupFinder(GameMain game, FieldMain field)
		{
			Play.SideMenu(field, "其他");
			Play.Frames(20);
			Play.ClickText("成就", GameObject.Find("SidePanelController").transform);
			Play.Until(game, () => field.sceneList.questMenu != null && Play.Get(field.sceneList.questMenu, "_state").ToString() == "AchieveMenu");
			Play.Frames(40);
			Play.ClickText("组队招募", GameObject.Find("SidePanelController").transform);
		}

		// Job 32: page two's 成就, the quest menu's 组队招募 lists the group finder table's content; 参加 applies (the server's waiting
		// players fill the group), the confirm's 参加 fixes the entry and the group enters the content's map (map 1001's guide is
		// gone); the field's 退出内容 uses the escape item (a dungeon content) and leaves it for map 1001.
		[Fact]
		public void GroupFinderFromTheQuestMenuAttendsItsContent()
		{
			FieldMain field = ToGroupFinder(out GameMain main);
			Play.Frames(20);
			Play.Until(main, () => field.sceneList.questMenu != null && Play.Get(field.sceneList.questMenu, "_groupFinderMenu") is GroupFinderMenuMain menu && Play.Get(menu, "stateId").ToString() == "Update");
			Play.Frames(20);
			string shown = Shown();
			ClickText("参加");
			Yes(() => Play.Get(field.sceneList.questMenu, "_groupFinderMenu"), "uiPopup", 0);	// OK
			Play.Until(main, () => field.GetState() == FieldState.GroupAttendConfirmMode && field.sceneList.groupFinderPopupMenu != null);
			Play.Frames(30);
			string confirm = Shown();
			ClickText("参加");
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1002 && field.GetState() == FieldState.WalkNormal);
			bool matching = field.groupFinderInfoList.IsExitFieldState();
			int map = field.fieldContext.mapManager.mapId;
			bool guide = field.fieldContext.characterManager.GetNonPlayerById(5001) != null;
			Play.Frames(5);
			Play.Click(field.fieldContext.uiField.uiGroupFinderExitButton.button);
			Play.Frames(20);
			ClickText("注册");
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1001 && field.GetState() == FieldState.WalkNormal);
			int wings = field.userData.inventory.bag.CheckExistCountByMstId(100013);
			Play.Stop(main);

			Assert.Contains("|晨曦洞窟|需要等级 1|", shown);
			Assert.Contains("|人数 4/4|", confirm);
			Assert.Equal(1002, map);
			Assert.True(matching);
			Assert.False(guide);
			Assert.Equal(0, wings);
		}

		// Job 32: the group battle (特别任务): Rika has applied; Aira's entry forms the group (Rika's walking field opens the attend
		// confirm, 人数 2/2); Aira's cancel is told to Rika (its OK back to the field), her entry again forms it; Yui's entry then
		// waits for the next group (人数 1/2), and Rika and Aira fix and go in; Aira beats the Slime there, the battle's goal: Rika's field opens the ranking, which
		// brings her its reward. Aira, entering the content's map 1001 from it after Rika and leaving it after her, stays on Rika's field.
		[Fact]
		public void GroupBattleWithAnotherPlayerEndsInItsRanking()
		{
			var queue = new EventPacketQueue();
			PeerConnection other = null;
			Func<bool> pump = null;
			FieldMain field = ToGroupFinder(out GameMain main, (m, f) => other = Aira(m, f, queue, out pump));
			Play.Until(main, () => pump() || field.sceneList.questMenu != null && Play.Get(field.sceneList.questMenu, "_groupFinderMenu") is GroupFinderMenuMain menu && Play.Get(menu, "stateId").ToString() == "Update");
			Play.Frames(20);
			Play.ClickText("特别任务", GameObject.Find("SidePanelController").transform);
			Play.Until(main, () => Shown().Contains("|殿堂对抗战|"));
			Click(Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "殿堂对抗战" && t.gameObject.activeInHierarchy).gameObject);	// its list row
			ClickText("参加");
			Yes(() => Play.Get(field.sceneList.questMenu, "_groupFinderMenu"), "uiPopup", 0);	// OK
			Play.Until(main, () => pump() || field.fieldContext.uiField.uiGroupFinderStateInfo.IsActive() && field.GetState() == FieldState.WalkNormal);
			other.Send(new GroupFinderReq(GroupFinderOperationCode.EntryGroupFinder) { MstGroupFinderId = 3 });
			Play.Until(main, () => pump() || field.GetState() == FieldState.GroupAttendConfirmMode && field.sceneList.groupFinderPopupMenu != null);
			Play.Frames(30);
			string confirm = Shown();
			other.Send(new GroupFinderReq(GroupFinderOperationCode.FixGroupCancel) { MstGroupFinderId = 3 });
			Play.Until(main, () => pump() || Shown().Contains("|其他成员取消了参加。|"));
			Yes(() => field.sceneList.groupFinderPopupMenu, "uiPopup", 0);	// OK
			Play.Until(main, () => pump() || field.GetState() == FieldState.WalkNormal);
			other.Send(new GroupFinderReq(GroupFinderOperationCode.EntryGroupFinder) { MstGroupFinderId = 3 });
			Play.Until(main, () => pump() || field.GetState() == FieldState.GroupAttendConfirmMode && field.sceneList.groupFinderPopupMenu != null);
			var later = new EventPacketQueue();
			PeerConnection yui = NetworkTests.OtherOnMap(later, out Func<bool> yuiPump, "norvelinpf_13800000004");
			yui.Send(new GroupFinderReq(GroupFinderOperationCode.EntryGroupFinder) { MstGroupFinderId = 3 });
			GroupFinderEvent waiting = null;
			Play.Until(main, () => yuiPump() || (waiting = later.PopEventPacket<GroupFinderEvent>(EventCode.GroupFinderMatching)) != null);
			Play.Frames(30);
			ClickText("参加");
			other.Send(new GroupFinderReq(GroupFinderOperationCode.FixGroup) { MstGroupFinderId = 3 });
			Play.Until(main, () => pump() || field.groupFinderInfoList.IsExitFieldState() && field.GetState() == FieldState.WalkNormal);
			other.Send(new EnterRoomReq());
			other.Send(new TrySymbolBattleReq(7001, false));
			other.Send(new BattleSelectReq(101, 2, 7001, 0, 0, true, false));
			Play.Until(main, () => pump() || field.GetState() == FieldState.GroupBattleRankingMode && field.userData.inventory.bag.CheckExistCountByMstId(100001) == 6);
			Play.Frames(10);
			string ranking = Shown();
			bool during = field.fieldContext.characterManager.GetUserById(101) != null;
			// the ranking's 关闭, the reward's 注册 and OK leave the content: no exit button, and the group finder opens again
			ClickText("关闭");
			ClickText("注册");
			ClickText("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			bool exit = field.fieldContext.uiField.uiGroupFinderExitButton.button.IsActive();
			// Aira leaves the content too (its map change to map 1001, where Rika stands)
			other.Send(new ReplaceFieldReq(1001, Vector3.one, 0f));
			Play.Until(main, () => pump() || queue.PopEventPacket<ReplaceFieldEvent>(EventCode.ReplaceField) != null);
			Play.Frames(10);
			bool after = field.fieldContext.characterManager.GetUserById(101) != null;
			other.DisconnectNow();
			yui.DisconnectNow();
			GroupFinder(main, field);
			Play.Until(main, () => field.sceneList.questMenu != null && Play.Get(field.sceneList.questMenu, "_groupFinderMenu") is GroupFinderMenuMain menu && Play.Get(menu, "stateId").ToString() == "Update");
			Play.Frames(20);
			Play.ClickText("关闭", field.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().GetCloseButton().GetTransform());
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			Play.Stop(main);

			Assert.Contains("|人数 2/2|", confirm);
			Assert.DoesNotContain("1/2", confirm);
			Assert.Equal(1, waiting.Member);
			Assert.Contains("|殿堂对抗战排名|", ranking);
			Assert.Contains("|我方 20点|对方 10点|", ranking);
			Assert.Contains("|Aira|20点|Rika|0点|", ranking);
			Assert.False(exit);
			Assert.True(during);
			Assert.True(after);
		}

		// The group finder's list: the matched content's events only (an id of 0 passes), the fix deadline kept when none comes,
		// the fixing states, and the entry limit after one's own fix cancel, which Clear keeps.
		[Fact]
		public void GroupFinderInfoFiltersEventsAndLimitsEntries()
		{
			var info = new GroupFinderInfoList();
			Assert.False(info.IsMatching());
			info.SetContentInfo(1, GroupFinderState.SelectionFixMember, 4);
			Assert.True(info.IsMatching() && info.IsFixGroupState() && !info.IsWaitingOtherFixMember());
			info.OnRecvGroupFinderEvent(new GroupFinderEvent { MstGroupFinderId = 2, SelectionEndTime = new DateTimePacket(9) });
			Assert.False(info.HasGroupFinderEvent());
			info.OnRecvGroupFinderEvent(new GroupFinderEvent { MstGroupFinderId = 1, SelectionEndTime = new DateTimePacket(7) });
			info.OnRecvGroupFinderEvent(new GroupFinderEvent { MstGroupFinderId = 0 });
			Assert.Equal(7, info.GetFixEntryEndTimeTicks());
			info.SetContentInfo(1, GroupFinderState.WaitingOtherFixMember, 4);
			Assert.True(info.IsFixGroupState() && info.IsWaitingOtherFixMember());

			info.SetEntryApplyLimit();
			info.Clear();
			Assert.False(info.IsMatching() || info.HasGroupFinderEvent());
			Assert.True(info.IsEntryApplyLimited());
			info.Update(60f);
			Assert.False(info.IsEntryApplyLimited());
		}

		// The contribution menu's number input, its keypad opened.
		static object Keypad(object contribution)
		{
			object number = Play.Get(Play.Get(contribution, "_uiPopupInputNumber"), "uiInputNumber");
			Click(((UIWrapButton)Play.Get(Play.Get(number, "uiInputTextArea"), "uiButton")).getMainObj().gameObject);
			return number;
		}

		// A row of the community menu's bond list (0 切换羁绊 ... 6 成员列表, 7 羁绊留言, 9 扩充羁绊), after Beno joined the bond.
		static CommunityMenuMain BondRow(FieldMain field, GameMain main, int row)
		{
			TapBeno(field);
			Play.Choose("邀请加入羁绊");
			Yes(() => field.sceneList.bondInviteMenu, "_alert", 0);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			CommunityMenuMain community = OpenCommunity(field);
			ClickText("羁绊");
			Click(FirstItem(Screen("SimpleButtonListMenu")).transform.parent.parent.GetChild(row).GetChild(0).gameObject);
			Play.Frames(20);
			return community;
		}

		// Job 33: the bond list's lower rows, each answered by the server: the members (Beno, who joined), the notes and a post.
		[Fact]
		public void BondMembersAndNotesComeFromTheServer()
		{
			FieldMain field = Play.ToField(out GameMain main);
			BondRow(field, main, 6);
			string members = Shown();
			Play.Stop(main);
			field = Play.ToField(out main);
			BondRow(field, main, 7);
			string notes = Shown();
			Play.Click(Screen("InputBar").transform.GetChild(1).Find("TextField").gameObject);
			Play.Keys("Hello");
			Play.Frames(30);
			string posted = Shown();
			Play.Stop(main);

			Assert.Contains("|羁绊成员||3/20|", members);
			Assert.Contains("|Beno|ID：2|", members);
			Assert.Contains("|周末一起打团队战，记得上线！|", notes);
			Assert.Contains("|Hello|", posted);
		}

		// Job 33: 扩充羁绊 shows the bond's state (the points to its first threshold); 5000 typed on the number input's keypad passes
		// the 1,000 gold held (超出上限, its OK closes it: the alert lies over the keypad), 确定 and 注册 give the 1,000 through the
		// trade window and raise its total.
		[Fact]
		public void BondContributionGivesGold()
		{
			FieldMain field = Play.ToField(out GameMain main);
			object menu = Play.Get(BondRow(field, main, 9), "_bondMenuMain");
			Play.Frames(20);
			string status = Shown();
			object contribution = Play.Get(menu, "_bondContributionMenu");
			ClickText("捐献金币");
			object number = Keypad(contribution);
			UIMenuButton[] keys = (UIMenuButton[])Play.Get(Play.Get(number, "uiNumberButtons"), "uiButton");
			foreach (int key in new[] { 4, 9, 9, 9 }) Click(keys[key].getObjButton().gameObject);	// 5 0 0 0
			string over = Shown();
			ClickText("OK");
			string closed = Shown();
			ClickText("确定");
			Yes(() => contribution, "_uiPopupInputNumber");
			Play.Click(((UIFieldTrade)Play.Get(contribution, "_trade")).getButton(0).getObjButton().gameObject);
			Play.Until(main, () => Shown().Contains("|捐献完成|"));	// the server's answer
			string done = Shown();
			var gold = field.userData.inventory.gold.money;
			Play.Stop(main);

			Assert.Contains("|升级还需金币|1,000|", status);
			Assert.Contains("|下一级还需点数|50|", status);
			Assert.Contains("|超出上限|", over);
			Assert.DoesNotContain("|超出上限|", closed);
			Assert.Contains("|向羁绊“Dawn”捐献了1,000金币。|", done.Replace("\n", "|"));
			Assert.Equal(0, gold);
		}

		// Job 33: 捐献道具's amount stops at the points the bond can still take: 40 羁绊徽章 of 10 points each against the
		// thresholds' 300 give at most 30 (最大).
		[Fact]
		public void BondItemContributionStopsAtTheBondsMaximum()
		{
			FieldMain field = Play.ToField(out GameMain main, started: () => GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).items.Find(i => i.id == 100014).count = 40);
			object contribution = Play.Get(Play.Get(BondRow(field, main, 9), "_bondMenuMain"), "_bondContributionMenu");
			Play.Frames(20);
			ClickText("捐献道具");
			ClickText("选择");
			Keypad(contribution);
			ClickText("最大");
			string shown = Shown();
			Play.Stop(main);

			Assert.Contains("|请输入捐献的数量。|30|", shown);
		}

		// Job 32: 晨曦洞窟's group formed, the confirm's 取消 refuses a new entry for 60 s; then a pending entry (暮色遗迹: one other
		// waiting) shows the field's state panel; its tap cancels the entry.
		[Fact]
		public void GroupFinderPendingEntryCancelsFromTheFieldPanel()
		{
			FieldMain field = ToGroupFinder(out GameMain main);
			Func<object> menu = () => Play.Get(field.sceneList.questMenu, "_groupFinderMenu");
			Func<bool> listed = () => field.sceneList.questMenu != null && menu() is GroupFinderMenuMain m && Play.Get(m, "stateId").ToString() == "Update";
			Play.Until(main, listed);
			Play.Frames(20);
			ClickText("参加");
			Yes(menu, "uiPopup", 0);	// OK
			Play.Until(main, () => field.GetState() == FieldState.GroupAttendConfirmMode && field.sceneList.groupFinderPopupMenu != null);
			Play.Frames(30);
			ClickText("取消");
			Yes(() => field.sceneList.groupFinderPopupMenu, "uiPopup", 0);	// 已取消参加。's OK
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			GroupFinder(main, field);
			Play.Until(main, listed);
			Play.Frames(20);
			Click(Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "暮色遗迹").gameObject);	// its list row
			ClickText("参加");
			string refused = Shown();
			Yes(menu, "uiPopup", 0);	// OK
			Play.Frames(1800);	// 60 s
			ClickText("参加");
			Yes(menu, "uiPopup", 0);	// OK
			UIGroupFinderStateInfo info = field.fieldContext.uiField.uiGroupFinderStateInfo;
			Play.Until(main, () => info.IsActive() && field.GetState() == FieldState.WalkNormal);
			Play.Frames(10);
			string panel = Shown();
			Play.Click((LegacyUIRawImageButton)Play.Get(info, "_button"));
			Play.Until(main, () => field.GetState() == FieldState.GroupAttendConfirmMode);
			Play.Frames(20);
			string cancelled = Shown();
			bool active = info.IsActive();
			Play.Stop(main);

			Assert.Contains("|取消参加后一段时间内不能再次申请。|", refused);
			Assert.Contains("|暮色遗迹  人数 2/4|", panel);
			Assert.Contains("|已取消参加申请。|", cancelled);
			Assert.False(active);
		}

		// Job 37: 邀请组队 in Beno's menu: the server, as Beno, joins Rika's party; the party list shows him at his level.
		[Fact]
		public void TouchedPlayerJoinsThePartyOnInvite()
		{
			FieldMain field = Play.ToField(out GameMain main);
			TapBeno(field);
			Play.Choose("邀请组队");
			Play.Until(main, () => Shown().Contains("|已发出组队邀请。|") && GameServer.Server.PartyMembers().Contains("entrant-2"));	// the server's answer
			string invited = Shown();
			Play.Frames(10);	// the alert takes input from its next state on
			ClickText("OK");
			OpenCommunity(field);
			ClickText("队伍");
			Click(FirstItem(Screen("SimpleButtonListMenu")));	// 队伍成员
			string members = Texts(Screen());
			Play.Stop(main);

			Assert.Contains("|已发出组队邀请。|", invited);
			Assert.Contains("Beno|ID：2|战士 Lv5", members);
		}

		// Job 43: a tap by the Tavern runs ReceiveAssistant: the confirm's 是 applies, the alert's OK goes back to the field. Aira calls
		// for help: Rika is told, counts down and goes to her; Aira's call over, Rika's screen says the battle is over.
		[Fact]
		public void TavernNpcAppliesAsAssistant()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var queue = new EventPacketQueue();
			PeerConnection other = Aira(main, field, queue, out Func<bool> pump);
			Play.Walk('a', 120);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			ReceiveAssistantMenu menu = null;
			Play.Until(main, () => (menu = field.sceneList.receiveAssistantMenu) != null && Play.Get(menu, "_state").ToString() == "Receive");
			Play.Frames(30);
			Yes(() => menu, "_confirm");
			Play.Until(main, () => Play.Get(menu, "_state").ToString() == "WaitAlert", 120);
			Play.Frames(30);
			string alert = Shown();
			Yes(() => menu, "_alert", 0);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 300);
			FieldState state = field.GetState();
			other.Send(new AssistantRecruitmentReq(AssistantReqCode.Application));
			Play.Until(main, () => pump() || Shown().Contains("|Aira请求助战。5秒后前往。|"));
			Play.Until(main, () => pump() || field.requestAssistantState.isMove && field.GetState() == FieldState.WalkNormal, 400);
			other.Send(new AssistantRecruitmentReq(AssistantReqCode.Cancel));
			Play.Until(main, () => pump() || field.GetState() == FieldState.AssistantTargetFinished);
			Play.Frames(10);
			string finished = Shown();
			other.DisconnectNow();
			Play.Stop(main);

			Assert.Contains("|已报名为助手。有人求助时会通知你。|", alert);
			Assert.Equal(FieldState.WalkNormal, state);
			Assert.Contains("|求助的玩家已经结束了战斗。|", finished);
		}
	}
}
