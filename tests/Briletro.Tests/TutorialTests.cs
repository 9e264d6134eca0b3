using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	public class TutorialTests
	{
		// The Tutor (NPC 5017 on map 1001) asks which tutorial (移动 / 点赞 / 好友) and starts it with its script command; after
		// 更多 its second list's choice (then) starts that one.
		static FieldMain ToTutor(out GameMain main, string choice, string then = null)
		{
			FieldMain field = Play.ToField(out main);
			Play.Walk('d', 90);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Frames(60);
			Play.Choose(choice);
			if (then != null)
			{
				Play.Frames(30);
				Play.Choose(then);
			}
			return field;
		}

		// Movement: the guide waits for the stick; walking sends the partner on ahead (its hint), the leader follows it
		// to the guide spot, a double tap resets the camera, the leader runs to the partner and the field walks again.
		[Fact]
		public void MovementTutorialAdvancesWhenTheLeaderWalksAndEnds()
		{
			FieldMain field = ToTutor(out GameMain main, "移动");
			Play.Until(main, () => field.sceneList.movementTutorial != null && (int)Play.Get(field.sceneList.movementTutorial, "_step") == 2, 300);
			MovementTutorialMain tutorial = field.sceneList.movementTutorial;
			Play.Frames(20);
			int waiting = (int)Play.Get(tutorial, "_step");

			GameObject panel = GameObject.Find("FieldTouchPanel");
			Play.Drag(panel, new Vector2(640f, 200f), new Vector2(0f, 200f), 5);
			int walked = (int)Play.Get(tutorial, "_step");
			Play.Frames(60);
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
			Play.Choose("加为好友");
			Play.Frames(30);
			string sent = Texts();
			Play.Choose("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 300);
			bool after = field.saveData.IsGlobalFlag(GlobalFlag.FriendTutorialClearEnabled);
			Play.Stop(main);

			Assert.False(before);
			Assert.Contains("已发送好友申请。", sent);
			Assert.True(after);
		}

		// Like: a tap on Beno before the tutorial's step opens nothing; then his menu opens with only 点赞 working, 点赞 sends the
		// like, the clear title plays and the field walks again.
		[Fact]
		public void LikeTutorialEndsWithTheLike()
		{
			FieldMain field = ToTutor(out GameMain main, "点赞");
			Play.Until(main, () => field.tutorialContext != null);
			Tap(field, CameraManager.Camera.WorldToScreenPoint(GameObject.Find("Beno").transform.position));	// before its step: nothing
			Play.Frames(5);
			FieldState early = field.GetState();
			Play.Until(main, () => field.tutorialContext.sequence == 1, 300);
			Tap(field, CameraManager.Camera.WorldToScreenPoint(GameObject.Find("Beno").transform.position));
			Play.Frames(30);
			Play.Choose("点赞");
			Play.Until(main, () => Texts().Contains("给玩家点赞"), 300);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && field.sceneList.likeTutorial == null, 600);
			Play.Stop(main);

			Assert.Equal(FieldState.LikeTutorialMode, early);
		}

		// The Tutor's 更多 shows the second choice (a popup takes 8 buttons). 任务菜单: the hints go on as each is closed; the
		// navi button, its 导航 opens the quest menu on the tutorial (5 hints more, each tap on the screen shows the next in
		// place of the one shown; the last closes the menu), the clear title plays and the field walks again.
		[Fact]
		public void QuestMenuTutorialFromTheSecondChoiceRunsThroughTheQuestMenu()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "任务菜单");
			System.Func<int> sequence = () => field.sceneList.questMenuTutorial == null ? -1 : (int)Play.Get(field.sceneList.questMenuTutorial.GetContext(), "_sequence");
			Play.Until(main, () => sequence() == 3, 300);
			CloseHint(main);
			Play.NaviMenu(field, "导航");
			Play.Until(main, () => sequence() == 6, 120);
			bool menu = field.sceneList.questMenu != null;
			QuestMenuTutorialContext context = field.sceneList.questMenuTutorial.GetContext();
			var hints = new System.Collections.Generic.List<string>();
			for (int i = 6; i <= 10; i++)
			{
				Play.Click(((UIWrapButton)Play.Get(context, "_fullScreenButton")).getMainObj().gameObject);
				if (i < 10)	// the last one ends the menu
				{
					Play.Until(main, () => Hint() == ((Message)Play.Get(context, "message")).GetMessage(i), 60);
					hints.Add(Hint());
				}
			}
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 600);
			bool closed = field.sceneList.questMenu == null && field.sceneList.questMenuTutorial == null;
			Play.Stop(main);

			Assert.True(menu);
			Assert.Equal(4, hints.Count);
			Assert.True(closed);
		}

		// 礼物: the hint points at the navi button; 礼物's 赠送 gives 花束 and moves the tutorial on, closing the menu ends it.
		[Fact]
		public void PresentTutorialEndsWhenAPresentIsGiven()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "礼物");
			Play.Until(main, () => field.tutorialContext != null && field.tutorialContext.sequence == 1, 300);
			int bouquets = Bouquets(field);
			Play.NaviMenu(field, "礼物");
			Play.Frames(30);
			Play.ClickText("赠送礼物");
			Play.Frames(20);
			Play.ClickText("花束×2");
			Play.Frames(3);
			Play.ClickText("赠送");
			Play.Until(main, () => field.tutorialContext.sequence == 2, 120);
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 600);
			bool ended = field.sceneList.presentTutorial == null;
			int left = Bouquets(field);
			Play.Stop(main);

			Assert.Equal(bouquets - 1, left);
			Assert.True(ended);
		}

		// 采集: the leader is put beside the tutorial's harvest point and walks by the stick; a tap opens the trade
		// (兽骨 ×3; the hints closed), its OK plays the clear title and asks the quest reward, whose answer ends it.
		[Fact]
		public void HarvestTutorialEndsWithTheTradeAndTheQuestReward()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "采集");
			int potions = field.userData.inventory.bag.CheckExistCountByMstId(100001);
			Play.Until(main, () => field.sceneList.harvestTutorial != null && (int)Play.Get(field.sceneList.harvestTutorial, "_step") == 1, 300);
			Play.Frames(60);
			Vector3 placed = field.GetLeaderCharacter().Position;
			Play.Drag(field.uiTouchPanel.gameObject, new Vector2(640f, 200f), new Vector2(0f, 200f), 5);
			Vector3 walked = field.GetLeaderCharacter().Position;
			Tap(field, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			Play.Frames(10);
			string trade = Texts();
			CloseHint(main);
			Play.Click(((CanvasPartsBase)Play.Get(Play.Get(((UIFieldTrade)Play.Get(field.sceneList.harvestTutorial, "_tradeMenu")).getButton(0), "uiButton"), "objButton")).gameObject);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && field.sceneList.harvestTutorial == null, 600);	// the reward's answer
			bool ended = field.sceneList.harvestTutorial == null;
			int rewarded = field.userData.inventory.bag.CheckExistCountByMstId(100001);
			Play.Stop(main);

			Assert.True(walked.z > placed.z + 0.2f);	// the stick walks her toward the point
			Assert.Contains("兽骨", trade);
			Assert.True(ended);
			Assert.Equal(potions + 1, rewarded);	// quest reward 1001's potion
		}

		// 换装: the status menu's 服装, the top slot, the guided 布衣 and its equip button: the tutorial shows success, the
		// status menu closes, the clear title plays and the field walks again.
		[Fact]
		public void AvatarTutorialEndsWhenTheGuidedAvatarIsWorn()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "换装");
			Play.Until(main, () => field.tutorialContext != null && field.tutorialContext.sequence == 1, 300);
			Play.StatusMenu(main, field);
			Play.ClickText("服装");
			Play.Frames(40);
			Play.Click(GameObject.Find("UIEquipPartsMenu").transform.GetChild(3).GetChild(2).gameObject);	// the top slot
			Play.UntilStatusMenuReady(main, field);
			Transform list = GameObject.Find("EquipTabWindow").transform;
			Play.Click(list.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject);	// 布衣's row
			Play.UntilStatusMenuReady(main, field);
			Play.Click(list.GetChild(3).GetChild(2).gameObject);	// 装备
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 600);
			bool ended = field.sceneList.avatarTutorial == null && field.sceneList.statusMenu == null;
			long worn = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").avatarEquips[3];
			Play.Stop(main);

			Assert.NotEqual(0, worn);
			Assert.True(ended);
		}

		// 自动任务: the guide on the navi button, 导航 opens the quest list on quest 66's row (the only one with its button);
		// 接受 selects it, 返回 closes the menu: the quest is navigated and the auto-run tutorial ends.
		[Fact]
		public void QuestAutoRunTutorialEndsWhenItsQuestIsNavigated()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "自动任务");
			System.Func<int> sequence = () => field.questAutoRunTutorial == null ? -1 : (int)Play.Get(field.questAutoRunTutorial.GetContext(), "_sequence");
			Play.Until(main, () => sequence() == 2, 300);
			Play.NaviMenu(field, "导航");
			Play.Until(main, () => sequence() == 4, 120);
			Play.Click(System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "接受").gameObject);	// the row's button (the list takes the tap)
			Play.Frames(20);
			Play.ClickText("返回");
			Play.Until(main, () => field.sceneList.questMenu == null, 120);
			int end = sequence();
			int navigated = field.navigateInfo.GetNavigateQuestId();
			Play.Stop(main);

			Assert.Equal(66, navigated);
			Assert.Equal(6, end);
		}

		// 扭蛋: the menu button does nothing during the hints (the tutorial enables it at its step); hints 1-8 as each closes,
		// the guide on the menu button; the menu opens with the shop banner, whose tap opens the web shop on the banner's page
		// (the gacha page) and moves the tutorial on; the shop's 返回 plays the clear title and ends the tutorial.
		[Fact]
		public void GachaTutorialEndsWhenTheShopOpenedFromTheBannerCloses()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "扭蛋");
			ImproveUISidePanelController side = field.fieldContext.uiField.uiImproveSidePanel;
			bool early = true;
			for (int i = 1; i <= 7; i++)
			{
				Play.Until(main, () => field.tutorialContext != null && field.tutorialContext.sequence == i, 300);
				if (i == 1)
				{
					Play.Click((LegacyUIRawImageButton)Play.Get(side, "_mainMenuButton"));
					Play.Frames(10);
					early = side.GetPanelCount() > 0;
				}
				CloseHint(main);
			}
			Play.Until(main, () => field.tutorialContext.sequence == GachaTutorialFieldMain.SequenceSideMenu, 60);
			Play.Click((LegacyUIRawImageButton)Play.Get(side, "_mainMenuButton"));
			Play.Frames(40);
			Play.Click(field.fieldContext.uiField.uiShopBanner.GetRectTransform().gameObject);
			Play.Until(main, () => field.sceneList.webShop != null && field.sceneList.webShop.GetStateId() == WebShopMenu.StateId.SelectShop, 60);
			Play.Frames(20);	// the shop's panel slides in
			int moved = field.tutorialContext.sequence;
			object page = Play.Get(field.sceneList.webShop, "_bootType");
			Play.ClickText("返回", GameObject.Find("SidePanelController").transform);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 600);
			bool ended = field.sceneList.gachaTutorial == null;
			Play.Stop(main);

			Assert.False(early);
			Assert.Equal(50, moved);
			Assert.Equal(WebShopBootType.Gacha, page);	// the banner's category (the one banner shown without a banner table)
			Assert.True(ended);
		}

		// 物品合成: the navi menu's guided 道具合成 opens the synthesis menu on the tutorial, which guides each step with its hint: the
		// empty slot, 鱼饵's recipe, 制作 and its confirm, the two waits, the making slot, 缩短时间 and its confirm (the server takes
		// 10 gems), the done slot, 领取 and its confirm, then only the panel's close works; it ends the menu, the clear title plays
		// and the tutorial ends.
		[Fact]
		public void ItemSynthesisTutorialRunsThroughTheSynthesisMenu()
		{
			FieldMain field = ToTutor(out GameMain main, "更多", "物品合成");
			System.Func<int> sequence = () => field.tutorialContext == null ? -1 : field.tutorialContext.sequence;
			Play.Until(main, () => sequence() == ItemSynthesisTutorialMain.SequenceComposeStart, 300);
			Play.NaviMenu(field, "道具合成");
			Play.Until(main, () => sequence() == ItemSynthesisTutorialMain.SequenceSelectEmptySlot, 120);
			CloseHint(main);
			var slot = (LegacyUIRawImageButton)Play.Get(((LegacyUIItemSynthesisSlotList)Play.Get(field.sceneList.itemSynthesisMenu, "_slotList")).GetButton(0), "_button");
			var seen = new System.Collections.Generic.List<int>();
			System.Action<System.Action, int> step = (act, next) => { act(); Play.Until(main, () => sequence() == next, 120); seen.Add(sequence()); };
			step(() => Play.Click(slot), ItemSynthesisTutorialMain.SequenceSelectRecipe);
			step(() => { CloseHint(main); Play.Click(System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "鱼饵" && t.name == "ClipRectText(Clone)" && t.gameObject.activeInHierarchy).transform.parent.gameObject); }, ItemSynthesisTutorialMain.SequenceSelectComposeButton);
			step(() => Play.ClickText("制作"), ItemSynthesisTutorialMain.SequenceSelectRecipeConfirm);
			step(() => { CloseHint(main); Play.ClickText("注册"); }, ItemSynthesisTutorialMain.SequenceComposeWait);
			step(() => CloseHint(main), ItemSynthesisTutorialMain.SequenceComposeWait2);
			step(() => CloseHint(main), ItemSynthesisTutorialMain.SequenceSelectItemSlot);
			step(() => { CloseHint(main); Play.Click(slot); }, ItemSynthesisTutorialMain.SequenceSelectShortningButton);
			step(() => { CloseHint(main); Play.ClickText("缩短时间"); }, ItemSynthesisTutorialMain.SequenceSelectShortningTrade);
			step(() => { CloseHint(main); Play.ClickText("注册"); }, ItemSynthesisTutorialMain.SequenceSelectComposedItemSlot);
			step(() => { CloseHint(main); Play.Click(slot); }, ItemSynthesisTutorialMain.SequenceSelectComposedButton);
			step(() => { CloseHint(main); Play.ClickText("领取"); }, ItemSynthesisTutorialMain.SequenceSelectComposedTrade);
			step(() => Play.ClickText("注册"), ItemSynthesisTutorialMain.SequenceSelectBack);
			int gems = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).gem;
			Play.ClickText("关闭", field.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().GetCloseButton().GetTransform());
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 600);
			bool ended = field.sceneList.itemSynthesisTutorial == null && field.sceneList.itemSynthesisMenu == null;
			Play.Stop(main);

			Assert.Equal(new[] { 3, 4, 5, 7, 9, 11, 12, 14, 15, 16, 17, 18 }, seen);
			Assert.Equal(90, gems);
			Assert.True(ended);
		}

		// Closes the tutorial's hint (the popup message, its text a RubyText: the button beside it), which moves it on.
		static void CloseHint(GameMain main)
		{
			System.Func<UnityEngine.UI.MaskableGraphic> hint = () => System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.MaskableGraphic>(), t => t.name == "RubyText(Clone)");
			Play.Until(main, () => hint() != null, 60);
			foreach (Transform c in hint().transform.parent) if (c.name == "Button(Clone)") Play.Click(c.gameObject);
			Play.Frames(15);
		}

		// The tutorial's hint shown (one at a time)
		static string Hint()
		{
			UnityEngine.UI.MaskableGraphic[] shown = System.Array.FindAll(Object.FindObjectsOfType<UnityEngine.UI.MaskableGraphic>(), t => t.name == "RubyText(Clone)" && t.gameObject.activeInHierarchy);
			return shown.Length == 1 ? ((LegacyUIText)shown[0]).GetText().Replace("\n", "") : null;
		}

		// A tap on the field's touch panel at a screen point (as the player's `click FieldTouchPanel AT`).
		static void Tap(FieldMain field, Vector2 at)
		{
			var tap = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = at, pressPosition = at, clickCount = 1, clickTime = Time.unscaledTime };
			Camera ui = field.fieldContext.uiField.getCanvasManager().canvasTransform.parent.GetComponent<Canvas>().worldCamera;
			tap.pointerPressRaycast = new UnityEngine.EventSystems.RaycastResult { gameObject = field.uiTouchPanel.gameObject, module = ui.GetComponent<UnityEngine.EventSystems.BaseRaycaster>() };
			UnityEngine.EventSystems.ExecuteEvents.Execute(field.uiTouchPanel.gameObject, tap, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
		}

		static int Bouquets(FieldMain field)
		{
			return field.userData.inventory.bag.CheckExistCountByMstId(100006);
		}

		static string Texts()
		{
			return string.Join("|", System.Array.ConvertAll(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.gameObject.activeInHierarchy ? t.text : ""));
		}
	}
}
