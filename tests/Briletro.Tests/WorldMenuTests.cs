using Briletro;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	[Collection("GameServer")]
	public class WorldMenuTests
	{
		// Job 17: the Ferryman's 乘船 opens the warp menu (this map's destinations with their fares); 翠风平原 is paid for (the
		// server takes the fare, the client's gold follows its answer) and the field enters map 1002 at its arrival point
		[Fact]
		public void WarpIsPaidAndMovesToTheMap()
		{
			FieldMain field = Play.ToField(out GameMain main);
			FerrymanWarp(main, field);
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1002 && field.GetState() == FieldState.WalkNormal, 300);
			Play.Frames(10);
			long gold = field.userData.inventory.gold.money;
			long kept = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).gold;
			Vector3 at = GameObject.Find("Rika").transform.position;
			Play.Stop(main);

			Assert.Equal((900, 900), (gold, kept));
			Assert.Equal((0f, 0f), (at.x, at.z));	// master/map_pos 2, not where she stood by the Ferryman
		}

		// Job 17: short of the fare, the warp is refused (金币不足); the alert's OK closes it (it lies over the warp list) and the
		// list's 关闭 ends the menu, the field walking on map 1001
		[Fact]
		public void WarpShortOfTheFareIsRefused()
		{
			FieldMain field = Play.ToField(out GameMain main, started: () => GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).gold = 50);
			FerrymanWarp(main, field);
			Play.Frames(10);
			bool refused = Program.ByText("金币不足（需要100G）") != null;
			Play.ClickText("OK");
			Play.Frames(10);
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			int map = field.fieldContext.mapManager.mapId;
			Play.Stop(main);

			Assert.True(refused);
			Assert.Equal(1001, map);
		}

		// The Ferryman's 乘船, then 翠风平原 on the warp menu.
		private static void FerrymanWarp(GameMain main, FieldMain field)
		{
			Play.Walk('d', 120);	// beside the Ferryman
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Frames(60);
			Play.ClickText("选择");
			Play.Until(main, () => field.GetState() == FieldState.WarpMenuMode);
			Play.Frames(30);
			Play.Choose("翠风平原  100G");
		}
		// Job 25: the system menu's list (second side panel page, 系统) is taller than the menu; its last row, 登出, lies
		// below the list's touch area until the list is dragged up; its Yes tells the server, whose answer ends the field
		// and the title comes back, without what the field made (its touch panel, chat bar, clock, characters)
		[Fact]
		public void LogoutFromTheSystemMenuReturnsToTheTitle()
		{
			FieldMain field = Play.ToField(out GameMain main);
			OpenSystemMenu(field);
			Play.Click(Row("登出"));
			Play.Frames(5);
			Assert.Null(field.sceneList.logoutMenu);

			DragUp(Object.FindObjectOfType<LegacyUITableView>().gameObject, 6000);
			Play.Click(Row("登出"));
			Play.Frames(20);
			UIPopupWindow alert = (UIPopupWindow)Play.Get(field.sceneList.logoutMenu, "_alertYesNo");
			Play.Click(ButtonObject(alert.getButton(1)));
			Play.Until(main, () => GameObject.Find("Title") != null);
			bool title = GameObject.Find("Title") != null, menuLeft = GameObject.Find("SimpleButtonListMenu") != null;
			bool fieldLeft = GameObject.Find("FieldTouchPanel") != null || GameObject.Find("ChatInputBar(Clone)") != null || GameObject.Find("Rika") != null || !field.uiCommon.destroyedFlag;
			Play.Stop(main);

			Assert.True(field.IsFinished());
			Assert.True(title);
			Assert.False(menuLeft);
			Assert.False(fieldLeft);
		}

		// Job 38: map 1001's trigger 2 warps to the old mine (map 1004, a dungeon floor), where the field shows its exit button;
		// its menu's 是 leaves for the floor's exit point on map 1001, where the button is gone
		[Fact]
		public void DungeonExitButtonLeavesTheDungeonFloor()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.Walk('a', 150); Play.Walk('w', 120);	// into trigger 2 at (-10, 0, 8)
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1004 && field.GetState() == FieldState.WalkNormal);
			Play.Frames(5);
			bool shown = field.fieldContext.uiField.uiDungeonExitButton.IsActive();
			Play.Click(field.fieldContext.uiField.uiDungeonExitButton);
			Play.Frames(20);
			Play.ClickText("是");
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1001 && field.GetState() == FieldState.WalkNormal);
			Play.Frames(5);
			bool left = field.fieldContext.uiField.uiDungeonExitButton.IsActive();
			Play.Stop(main);

			Assert.True(shown);
			Assert.False(left);
		}

		// Job 31: the Guide offers quest 66 (map 1001 entered again, its quest script has the Guide remind of it), the Innkeeper's
		// script shows its message, clears it and opens its reward screen,
		// whose 注册 takes the reward (quest reward 1003: gold 100 and 回复药; the server pays it only for the quest cleared, or the
		// day's chat mission met, and once). 成就 (second side panel page) opens the quest
		// menu on the achievements the server lists with their progress; a met one's 领取 shows its reward, whose 领取
		// button takes it (gold and item to the bag), and the row moves to the achieved list; a second claim of it is refused
		[Fact]
		public void AchievementRewardIsTakenOnceAndMovesToTheAchievedList()
		{
			FieldMain field = Play.ToField(out GameMain main);
			field.fieldContext.sendBuffer.SendQuestRewardInventory(1003);	// neither quest 66 cleared nor the chat mission met: refused
			Play.Frames(30);
			int goldUnmet = field.userData.inventory.gold.money;
			Play.Walk('a', 60); Play.Walk('w', 60); Play.Walk('d', 15);	// beside the Guide
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.saveData.IsQuestOffer(66) && !field.sceneList.actorScriptPlayer.IsRun(), 60);
			Play.Walk('a', 106); Play.Walk('w', 62);	// into trigger 2 (the old mine, map 1004), its exit button's 是 back to map 1001
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1004 && field.GetState() == FieldState.WalkNormal);
			Play.Frames(5);
			Play.Click(field.fieldContext.uiField.uiDungeonExitButton);
			Play.Frames(20);
			Play.ClickText("是");
			Play.Until(main, () => Said(field) == "Guide：旅店在镇子西边，别忘了去找旅店老板。" && field.GetState() == FieldState.WalkNormal, 300);
			Play.Walk('a', 90); Play.Walk('w', 20);	// beside the Innkeeper
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => Row("你是来帮忙的吧？谢谢你！这是一点谢礼。") != null, 60);
			Play.Frames(10);
			Play.ClickText("OK");
			Play.Until(main, () => field.GetState() == FieldState.QuestRewardMode, 60);
			Play.ClickText("注册");
			Play.Until(main, () => field.userData.inventory.gold.money == 1100 && field.GetState() == FieldState.WalkNormal, 120);
			bool cleared = field.saveData.IsQuestComplete(66) && !field.saveData.IsQuestOffer(66);
			field.fieldContext.sendBuffer.SendQuestRewardInventory(1003);	// paid already: refused
			Play.Frames(30);
			int goldPaid = field.userData.inventory.gold.money;

			Play.SideMenu(field, "其他");
			Play.Frames(20);
			Play.ClickText("成就");
			Play.Until(main, () => field.sceneList.questMenu != null);
			QuestMenuMain menu = field.sceneList.questMenu;
			Play.Until(main, () => Play.Get(menu, "_achieveState").ToString() == "DispActiveAchieve");
			Play.Click(Row("领取"));
			Play.Frames(20);
			Play.Click(ButtonObject(((UIMenuButton[])Play.Get(Play.Get(menu, "_uiTrade"), "_buttons"))[0]));
			Play.Until(main, () => field.userData.inventory.gold.money != 1100);
			int gold = field.userData.inventory.gold.money, potions = field.userData.inventory.bag.CheckExistCountByMstId(100001);
			Play.Frames(10);
			bool metRowLeft = Row("晨曦镇的访客") != null, taken = Row("已领取奖励。") != null;

			// the reward again: the server finds none
			field.fieldContext.sendBuffer.SendAchievementGetRewardReq(1);
			Play.Until(main, () => Row("没有可领取的奖励。") != null, 60);
			bool refused = Row("没有可领取的奖励。") != null;
			Play.Stop(main);

			Assert.True(cleared);
			Assert.Equal((1000, 1100), (goldUnmet, goldPaid));
			Assert.Equal(1200, gold);
			Assert.Equal(7, potions);
			Assert.False(metRowLeft);
			Assert.True(taken);
			Assert.True(refused);
		}

		// Job 11: map 1001's enter script asks Mio (13800000003) its choice; 不用了 (tag 2) closes the choice, the field walks
		// again and the script goes on: the guide answers that tag (line 3). The Ferryman's list from the choice table
		// (master/choice 1): 猜数字's button opens the number prompt, whose 取消 the script does not answer (no guess made) and
		// whose keypad's 7 and OK it answers as right
		[Fact]
		public void ScriptChoiceClosesAndTheScriptAnswersTheTagPicked()
		{
			FieldMain field = Play.ToField(out GameMain main, "13800000003");
			Play.Until(main, () => field.GetState() == FieldState.SelectChoiceMode, 300);
			Play.Frames(20);
			var choices = (UIScriptChoices)Play.Get(field.sceneList.scriptChoicesMenu, "_uiScriptChoices");
			Play.Click(ButtonObject(choices._uiChoicesPopup.getButton(1)));
			Play.Until(main, () => Said(field) == "Guide：有需要再来找我。", 300);
			string said = Said(field);
			FieldState state = field.GetState();
			bool closed = field.sceneList.scriptChoicesMenu == null;

			Play.Walk('d', 120);	// beside the Ferryman
			UIPopupWindow prompt = NumberPrompt(main, field);
			Play.Click(ButtonObject(prompt.getButton(0)));	// 取消: no guess, no answer
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 60);
			bool answeredCancel = false;
			for (int i = 0; i < 150; i++, Play.Frames(1)) answeredCancel |= Said(field) == "Ferryman：猜错了，是7哦。";

			prompt = NumberPrompt(main, field);
			Play.Click(((CanvasPartsBase)Play.Get(Play.Get(Play.Get(prompt.getUIInputNumber(), "uiInputTextArea"), "uiButton"), "objButton")).gameObject);
			Play.Frames(5);
			var keys = (UIMenuButton[])Play.Get(Play.Get(prompt.getUIInputNumber(), "uiNumberButtons"), "uiButton");
			foreach (int key in new[] { 10, 6, 11 })	// clear, 7, enter
			{
				Play.Click(ButtonObject(keys[key]));
				Play.Frames(5);
			}
			Play.Click(ButtonObject(prompt.getButton(1)));
			Play.Until(main, () => Said(field) == "Ferryman：猜对了！就是7。", 120);
			string answered = Said(field);
			Play.Stop(main);

			Assert.True(closed);
			Assert.Equal(FieldState.WalkNormal, state);
			Assert.Equal("Guide：有需要再来找我。", said);
			Assert.Equal("Ferryman：猜对了！就是7。", answered);
			Assert.False(answeredCancel);
		}

		// The Ferryman talked to (beside him): his list's 猜数字 opens the number prompt
		private static UIPopupWindow NumberPrompt(GameMain main, FieldMain field)
		{
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.GetState() == FieldState.SelectListMode && Row("猜数字") != null, 60);
			Play.Click(System.Array.Find(Row("猜数字").transform.parent.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "选择").gameObject);
			Play.Until(main, () => field.GetState() == FieldState.SelectNumberMode, 60);
			Play.Frames(10);
			return ((UIScriptChoices)Play.Get(field.sceneList.scriptChoicesMenu, "_uiScriptChoices"))._inputNumber;
		}

		// Job 34: the album (navi menu 其他, 相册) lists main quest 65, which Rika cleared, by its cutscene (master/cutscene 2);
		// its 选择 lists the scene, whose 播放 replays it with the field's cutscene player; the scene list is back after it
		[Fact]
		public void AlbumReplaysTheSceneOfAClearedQuest()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.NaviMenu(field, "其他");
			Play.Frames(20);
			Play.ClickText("相册");
			Play.Until(main, () => Row("铁匠的委托") != null, 60);
			Play.ClickText("选择");
			Play.ClickText("播放");
			Play.Until(main, () => field.sceneList.cutscenePlayer != null, 30);
			Play.Until(main, () => field.sceneList.cutscenePlayer == null && Play.Get(field.sceneList.albumMenu, "stateId").ToString() == "UpdateSceneList", 300);
			bool listBack = Row("播放") != null;
			Play.Stop(main);

			Assert.True(listBack);
		}

		// Job 54: the system menu's 截图 closes the menu and saves the screen as a PNG in the device's camera folder (the
		// data folder's DCIM/Camera); the field is back on the side panel; a save that fails shows 截图保存失败。
		[Fact]
		public void ScreenshotFromTheSystemMenuSavesAPicture()
		{
			FieldMain field = Play.ToField(out GameMain main);
			OpenSystemMenu(field);
			Play.Click(Row("截图"));
			Play.Until(main, () => field.GetState() != FieldState.SystemMenuMode && field.GetState() != FieldState.ScreenshotMode, 60);
			string folder = System.IO.Path.Combine(EngineLoop.DataFolder, "DCIM", "Camera");
			string[] saved = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder, "screenshot_*.png") : new string[0];
			bool menuLeft = GameObject.Find("SimpleButtonListMenu") != null;
			// a camera folder that cannot be made (a file in its way): the save fails and says so
			System.IO.Directory.Delete(System.IO.Path.Combine(EngineLoop.DataFolder, "DCIM"), true);
			System.IO.File.WriteAllText(System.IO.Path.Combine(EngineLoop.DataFolder, "DCIM"), "");
			Play.Frames(20);
			Play.SidePanelButton("系统");	// the side panel is back on the page the menu was opened from
			Play.Frames(20);
			Play.Click(Row("截图"));
			Play.Until(main, () => Row("截图保存失败。") != null, 60);
			Play.Stop(main);

			Assert.Single(saved);
			Assert.False(menuLeft);
		}

		// Job 28: the system menu's VR, 3D显示 and the side panel's 返回 keep the VR button's type, its 关闭 closes the menu; kept
		// over the player's quit and a new start: back on the field after a menu closed the VR button shows, a tap turns the 3D
		// VR view on, a second tap off
		[Fact]
		public void VRButtonOfTheTypePickedTurnsTheVRViewOnAndOff()
		{
			FieldMain field = Play.ToField(out GameMain main);
			OpenSystemMenu(field);
			Play.Click(Row("VR"));
			Play.Frames(30);
			Play.ClickText("3D显示");
			Play.Frames(5);
			Play.SidePanelButton("返回");
			Play.Until(main, () => field.GetState() == FieldState.SystemMenuMode, 60);
			Play.Frames(20);
			CloseSystemMenu(main, field);
			field = Play.ToFieldAgain(out main, main);
			OpenSystemMenu(field);
			CloseSystemMenu(main, field);
			Play.Click(field.uiCommon.uiVRButton);
			Play.Frames(2);
			bool on = CameraManager.VRModeEnabled && field.vrUIManager.gameObject.activeSelf;
			Play.Click(field.uiCommon.uiVRButton);
			Play.Frames(2);
			bool off = !CameraManager.VRModeEnabled;
			Play.Stop(main);

			Assert.Equal(VRType.VR3D, field.saveData.vrButtonType);
			Assert.True(on);
			Assert.True(off);
		}

		// Job 25: the system menu's 聊天设置 opens the config on its chat page; a tap on 普通发言 opens its choices, 不显示 sets it,
		// the window's close, the side panel's 声音 page, 背景音乐's slider (a press left of its thumb: a step down), and the side
		// panel's 返回 close the config, which writes both to the save data's config file
		[Fact]
		public void ConfigSettingPickedIsKeptInTheSavedConfig()
		{
			FieldMain field = Play.ToField(out GameMain main);
			OpenSystemMenu(field);
			Play.Click(Row("聊天设置"));
			Play.Frames(30);
			ConfigMenuMain config = field.sceneList.configMenu;
			object window = Play.Get(config, "_uiConfigWindow");
			Play.Click(Row("普通发言"));
			Play.Frames(20);
			Play.ClickText("不显示");
			Play.Frames(5);
			Play.Click((LegacyUIRawImageButton)Play.Get(window, "_closeButton"));
			Play.Frames(30);
			bool shown = Row("不显示") != null;
			Play.SidePanelButton("声音");
			Play.Frames(20);
			Play.Click(Row("背景音乐"));
			Play.Frames(20);
			Play.Click(((Component)Play.Get(window, "_slider")).gameObject);
			Play.Frames(5);
			Play.SidePanelButton("返回");
			Play.Until(main, () => config.IsFinished(), 60);
			var saved = new ConfigData();
			saved.LoadBinary(System.IO.File.ReadAllBytes(FileIO.GetDevicePath(FileDevice.Media) + "config.dat"));
			Play.Stop(main);

			Assert.True(shown);
			Assert.False(saved.IsChatFilter(ChatType.Say));
			Assert.Equal(7, saved.GetVolumeBGM());	// 8 at first
		}

		// Job 24: the system menu's 公告 (dragged into the list's touch area) opens the information page in the web view titled
		// 公告 (network error checks off while it is open), the web stand-in's page shown; its × closes it back to the system menu
		[Fact]
		public void InformationPageOpensFromTheSystemMenuAndClosesBackToIt()
		{
			FieldMain field = Play.ToField(out GameMain main);
			OpenSystemMenu(field);
			DragUp(Object.FindObjectOfType<LegacyUITableView>().gameObject, 6000);
			Play.Click(Row("公告"));
			Play.Until(main, () => field.sceneList.helpMenu != null && Play.Get(field.sceneList.helpMenu, "_uiWebView") != null, 30);
			Play.Frames(10);
			HelpMenuMain help = field.sceneList.helpMenu;
			object page = Play.Get(help, "_uiWebView");
			bool titled = (string)Play.Get(page, "title") == "公告" && field.fieldContext.networkErrorCheckDisabled;
			GameObject shown = GameObject.Find("WebViewPage");	// the web view's page, loaded from the platform config's information address
			bool loaded = shown != null && shown.GetComponent<UnityEngine.UI.Text>().text.Contains("欢迎来到晨曦镇");
			Play.Click(ButtonObject((UIMenuButton)Play.Get(page, "uiCloseButton")));
			Play.Until(main, () => field.GetState() == FieldState.SystemMenuMode, 30);
			bool closed = help.IsFinished() && field.sceneList.helpMenu == null, checks = !field.fieldContext.networkErrorCheckDisabled;
			Play.Stop(main);

			Assert.True(titled);
			Assert.True(loaded);
			Assert.True(closed);
			Assert.True(checks);
		}

		// Job 42: Yui (13800000004) signed in on two days, no last sign-in in the world file (no daysAway): her first sign-in of a day is
		// granted the world's login bonus, delivered to her present box; once the field is entered its card shows what it gives
		// and its stamps (card 1: the first three of ten stamped, her third day), and OK closes it to the walking field; a second
		// sign-in that day gets none, one on the next day (her last sign-in put a day back) the bonus again, four stamped
		[Fact]
		public void LoginBonusIsGivenOnceADayAndStampsTheDaysSignedIn()
		{
			GameMain main = Play.SignIn("13800000004", "Field");
			FieldMain field = null;
			bool Card(string stamps)
			{
				Play.Until(main, () => (field = (FieldMain)Play.Get(main, "field")) != null && field.GetState() == FieldState.LoginBonus);
				Play.Frames(20);
				bool shown = Row("登录奖励") != null && Row("回复药 ×2") != null && Row("金币 50") != null && Row(stamps) != null;
				Play.Click(ButtonObject(((UIPopupWindow)Play.Get(field.uiTouchPanel.loginBonusController.stampCard, "_popup")).getButton(0)));
				Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 60);
				return shown;
			}
			bool first = Card("●●●○○");
			var presents = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000004")).presents;
			int given = presents.Count;
			Play.SignInAgain(main, field);
			Play.Until(main, () => (field = (FieldMain)Play.Get(main, "field")) != null && field.GetState() == FieldState.WalkNormal);
			int sameDay = presents.Count;
			GameServer.Server.World.accounts.Find(a => a.id == "norvelinpf_13800000004").lastSignIn -= System.TimeSpan.FromDays(1);
			Play.SignInAgain(main, field);
			bool next = Card("●●●●○");
			Play.Stop(main);

			Assert.True(first);
			Assert.Equal(4, given);	// the world's two and the bonus's item and gold
			Assert.Equal(4, sameDay);
			Assert.True(next);
			Assert.Equal(6, presents.Count);
		}

		// Jobs 36, 42: Nao (13800000005) last signed in 45 days ago and has a topic: the field entry shows the comeback campaign
		// (45 days away), whose 礼物箱 opens the present box with its gift (花束), then the topic, which 不再显示 declines; after a
		// logout and a second sign-in (the kept account signs in itself) neither shows, and the gift was granted once
		[Fact]
		public void ComebackGiftIsTakenOnceAndTheDeclinedTopicStaysAway()
		{
			FieldMain field = Play.ToField(out GameMain main, "13800000005");
			Play.Until(main, () => field.GetState() == FieldState.Comeback && Row("好久不见！你已经45天没有来了。礼物箱里有给你的礼物。") != null);
			Play.Frames(20);
			Press(field.sceneList.comebackCampain, 0);
			Play.Until(main, () => field.sceneList.presentBoxMenu != null && Row("花束") != null);
			Play.Frames(20);
			Play.ClickText("关闭", GameObject.Find("SidePanelController").transform);
			Play.Until(main, () => field.GetState() == FieldState.Advertising && Row("回复药礼包限时发售中！") != null);
			Play.Frames(20);
			Press(field.sceneList.advertising, 1);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			Play.SignInAgain(main, field);
			Play.Until(main, () => Play.Get(main, "field") != null && ((FieldMain)Play.Get(main, "field")).GetState() == FieldState.WalkNormal);
			field = (FieldMain)Play.Get(main, "field");
			var clock = System.Diagnostics.Stopwatch.StartNew();
			Play.Until(main, () => field.GetState() != FieldState.WalkNormal || clock.ElapsedMilliseconds > 1500);
			FieldState state = field.GetState();
			int gifts = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000005")).presents.FindAll(p => p.itemId == 100006).Count;
			Play.Stop(main);

			Assert.Equal(FieldState.WalkNormal, state);
			Assert.Equal(1, gifts);
		}

		// Job 42: Nao's comeback campaign declined (不再显示) and the topic only closed (关闭); at a sign-in with her days away
		// still over the comeback's (her last sign-in put 45 days back) the topic shows again, the comeback not
		[Fact]
		public void ComebackDeclinedStaysAwayWithItsDaysAwayStillOver()
		{
			FieldMain field = Play.ToField(out GameMain main, "13800000005");
			Play.Until(main, () => field.GetState() == FieldState.Comeback && Row("好久不见！你已经45天没有来了。礼物箱里有给你的礼物。") != null);
			Play.Frames(20);
			Press(field.sceneList.comebackCampain, 1);
			Play.Until(main, () => field.GetState() == FieldState.Advertising && Row("回复药礼包限时发售中！") != null);
			Play.Frames(20);
			Press(field.sceneList.advertising, 2);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			GameServer.Server.World.accounts.Find(a => a.id == "norvelinpf_13800000005").lastSignIn -= System.TimeSpan.FromDays(45);
			Play.SignInAgain(main, field);
			Play.Until(main, () => (field = (FieldMain)Play.Get(main, "field")) != null && field.GetState() == FieldState.Advertising && Row("回复药礼包限时发售中！") != null);
			Play.Frames(20);
			Press(field.sceneList.advertising, 2);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal);
			Play.Stop(main);
		}

		private static void Press(AdvertisingMain scene, int button)
		{
			Play.Click(ButtonObject(((UIPopupWindow)typeof(AdvertisingMain)
				.GetField("_popup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(scene)).getButton(button)));
		}

		// Job 25, play mode: 切换模式 offers the modes not in force; 单人模式 goes to the server with the re-entry of this
		// map, which answers the mode now in force and takes the other player Beno off the map; the field walks again, and the
		// choice then offers 多人模式, not 单人模式; 羁绊模式 keeps Beno (not of Rika's bond Dawn) off; the choice's 取消 and the
		// side panel's 关闭 close the system menu to the walking field
		[Fact]
		public void PlayModeChangeReentersTheMapInTheModePicked()
		{
			FieldMain field = Play.ToField(out GameMain main);
			bool benoBefore = GameObject.Find("Beno") != null;
			string[] before = ModeChoices(field);
			PickMode(field, SystemMenuMain.ChangeModeResult.Solo);
			Play.Until(main, () => field.userData.channelType == SoloMode.Solo && field.GetState() == FieldState.WalkNormal, 120);
			SoloMode mode = field.userData.channelType;
			bool benoGone = GameObject.Find("Beno") == null;
			Play.SidePanelButton("关闭");	// the side panel's page the menu was opened from
			string[] after = ModeChoices(field);
			PickMode(field, SystemMenuMain.ChangeModeResult.Bond);
			Play.Until(main, () => field.userData.channelType == SoloMode.Bond && field.GetState() == FieldState.WalkNormal, 120);
			Play.Frames(10);
			bool benoApart = GameObject.Find("Beno") == null;
			Play.SidePanelButton("关闭");
			ModeChoices(field);
			PickMode(field, SystemMenuMain.ChangeModeResult.None);
			Play.Frames(10);
			CloseSystemMenu(main, field);
			Play.Stop(main);

			Assert.Contains("单人模式", before);
			Assert.Equal(SoloMode.Solo, mode);
			Assert.True(benoBefore && benoGone);
			Assert.Contains("多人模式", after);
			Assert.DoesNotContain("单人模式", after);
			Assert.True(benoApart);
		}

		// The system menu: the side panel's second page (其他), then 系统.
		private static void OpenSystemMenu(FieldMain field)
		{
			Play.SideMenu(field, "其他");
			Play.Frames(20);
			Play.SidePanelButton("系统");
			Play.Frames(20);
		}

		// The system menu's mode choice (second side panel page, 系统, 切换模式): the modes it offers
		private static string[] ModeChoices(FieldMain field)
		{
			OpenSystemMenu(field);
			Play.Click(Row("切换模式"));
			Play.Frames(20);
			return System.Array.FindAll(new[] { "多人模式", "单人模式", "羁绊模式" }, label => Row(label) != null);
		}

		// The 关闭 of the side panel's page in use (the system menu's own): the menu closes to the walking field
		private static void CloseSystemMenu(GameMain main, FieldMain field)
		{
			Play.Click((LegacyUIRawImageButton)Play.Get(field.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().GetCloseButton(), "_button"));
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && field.sceneList.systemMenu == null, 60);
		}

		// The mode choice's button of that mode
		private static void PickMode(FieldMain field, SystemMenuMain.ChangeModeResult mode)
		{
			var popup = (UIPopupWindow)Play.Get(field.sceneList.systemMenu, "_modePopup");
			for (int i = 0; i < popup.getCommandMax(); i++)
				if (popup.getButton(i).buttonTag == (int)mode) Play.Click(ButtonObject(popup.getButton(i)));
		}

		// The talk balloon open now (its window breaks the lines)
		private static string Said(FieldMain field)
		{
			object balloon = Play.Get(field.uiCommon.uiPopupMessageManager, "current");
			return balloon != null ? ((string)Play.Get(Play.Get(balloon, "uiMessageWindow"), "text")).Replace("\n", "") : null;
		}

		// A list's row showing text (the list takes the press)
		private static GameObject Row(string text)
		{
			foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
				if (t.gameObject.activeInHierarchy && t.text == text) return t.gameObject;
			return null;
		}

		// Where a UIMenuButton takes the click
		private static GameObject ButtonObject(UIMenuButton button)
		{
			return ((CanvasPartsBase)Play.Get(Play.Get(button, "uiButton"), "objButton")).gameObject;
		}

		// The pointer pressed on the object's screen point and dragged dy screen pixels up (the player's `drag`).
		private static void DragUp(GameObject go, float dy)
		{
			Program.Drag(go, null, new Vector2(0, dy), 0);
			Play.Frames(2);
		}

		// Job 22: the notice board NPC opens its board; a line typed in the board's input bar goes to the server and shows
		// signed (name shown always: master/notice_board), and the board opened again shows it from the server's log
		[Fact]
		public void NoticeBoardPostsAndShowsTheLog()
		{
			var field = Play.ToField(out GameMain main);
			Play.Walk('s', 75); Play.Walk('a', 75);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.GetState() == FieldState.NoticeBoard, 60);
			Play.Click(GameObject.Find("NoticeBoardInput").transform.GetChild(1).Find("TextField").gameObject);
			Play.Keys("Hello");
			Play.Until(main, () => ((System.Collections.Generic.List<string>)Play.Get(field.sceneList.noticeBoard, "_lines")).Count == 1, 60);
			string posted = ((System.Collections.Generic.List<string>)Play.Get(field.sceneList.noticeBoard, "_lines"))[0];
			Play.ClickText("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && !field.sceneList.actorScriptPlayer.IsRun(), 60);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.sceneList.noticeBoard != null && ((System.Collections.Generic.List<string>)Play.Get(field.sceneList.noticeBoard, "_lines")).Count == 1, 60);
			string logged = ((System.Collections.Generic.List<string>)Play.Get(field.sceneList.noticeBoard, "_lines"))[0];
			Play.Stop(main);

			Assert.Equal("Rika：Hello", posted);
			Assert.Equal(posted, logged);
		}

		// Job 38: a home point the server keeps comes at field entry (HomePointInfo: its map position, the respawn point); the
		// innkeeper's SetHomePoint asks, Yes sets the world's home point 1 on the server and OK keeps the leader's place as the
		// respawn point
		[Fact]
		public void HomePointIsSetAsTheRespawnPoint()
		{
			var (entered, respawn, at) = SetHomePoint(null, "归宿点已设定。");

			Assert.Equal(1001, entered.Item1);	// map position 1
			Assert.Equal((1001, at), respawn);
		}

		// Job 38: a home point the server refuses (the world's point 1 lies on another map) leaves the respawn point as it came
		[Fact]
		public void HomePointRefusedKeepsTheRespawnPoint()
		{
			var (entered, respawn, at) = SetHomePoint("[{\"id\": 1, \"mapId\": 1002, \"mapPosId\": 1}]", "无法设定归宿点。");

			Assert.NotEqual(at, entered.Item2);
			Assert.Equal(entered, respawn);
		}

		// The innkeeper's SetHomePoint with Rika's home point 1 (the world's home points replaced when given): 是, the answer, OK.
		static ((int, float), (int, float), float) SetHomePoint(string homePoints, string answer)
		{
			var field = Play.ToField(out GameMain main, started: () =>
			{
				GameServer.Server.World.FindCharacter("norvelinpf_13800000001").homePoint = 1;
				if (homePoints != null) GameServer.Server.World.homePoints = System.Text.Json.JsonDocument.Parse(homePoints).RootElement;
			});
			(int, float) entered = (field.saveData.fieldData.respawnMapId, field.saveData.fieldData.respawnPosition.x);
			Play.Walk('a', 90);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.GetState() == FieldState.SetHomePoint, 60);
			Play.Frames(10);
			// a popup's button is the object two before its label (the asking popup stays under the OK one)
			System.Action<string> popup = label =>
			{
				Transform t = Object.FindObjectsOfType<UnityEngine.UI.Text>().Last(x => x.text == label).transform;
				Play.Click(t.parent.GetChild(t.GetSiblingIndex() - 2).gameObject);
			};
			popup("是");
			Play.Until(main, () => Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(t => t.text == answer), 60);
			Play.Frames(10);
			popup("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 60);
			(int, float) respawn = (field.saveData.fieldData.respawnMapId, field.saveData.fieldData.respawnPosition.x);
			float at = field.GetLeaderCharacter().Position.x;
			Play.Stop(main);
			return (entered, respawn, at);
		}
	}
}
