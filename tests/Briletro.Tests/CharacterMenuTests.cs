using Briletro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Briletro.Tests
{
	// Jobs 13, 21: what the status menu asks the server stand-in at its start (status, job list, mood), read by the client's own packets.
	[Collection("GameServer")]
	public class CharacterMenuTests
	{
		static Text Showing(string text)
		{
			foreach (var t in Object.FindObjectsOfType<Text>()) if (t.text == text && t.gameObject.activeInHierarchy) return t;
			return null;
		}

		// Job 13 from the side panel: the status page (profile: the next level 15 exp away, the server's job level table; money), the
		// equip page's weapon slot lists the bag's sword, a touch previews on the model and 装备 equips (the server keeps it); Back closes the menu to the field, the leader as she stood.
		[Fact]
		public void StatusMenuShowsTheProfileAndTheEquipPageListsTheBag()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Vector3 stood = field.GetLeaderCharacter().Position;
			Play.StatusMenu(main, field);
			Play.Frames(10);
			bool profile = Showing("Rika") != null && Showing("15") != null && Showing("1,000") != null;
			Play.ClickText("装备");
			Play.Frames(10);
			Play.Click(GameObject.Find("UIEquipPartsMenu").transform.GetChild(0).GetChild(2).gameObject);	// the weapon slot
			Play.Frames(10);
			Text sword = Showing("铁剑");
			Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject);	// its row
			Play.UntilStatusMenuReady(main, field);
			Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(3).GetChild(2).gameObject);	// 装备
			Play.Until(main, () => GameServer.Server.World.FindCharacter("norvelinpf_13800000001").equips[0] != 0);
			long weapon = field.saveData.GetCharacterStatus(field.saveData.GetPlayer().id).equipData.itemUniqueIds[0];
			string slot = GameObject.Find("UIEquipPartsMenu").transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
			long serverWeapon = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").equips[0];
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Vector3 back = field.GetLeaderCharacter().Position;
			float scale = field.GetLeaderCharacter().GetScale();
			Play.Stop(main);

			Assert.True(profile);
			Assert.NotNull(sword);
			Assert.Equal(3, weapon);	// the sword's unique id: its place in the world's bag
			Assert.Equal("铁剑", slot);
			Assert.Equal(3, serverWeapon);
			Assert.Equal(FieldState.WalkNormal, state);
			Assert.Equal((stood.x, stood.z, 1f), (back.x, back.z, scale));	// the leader back where and as she stood
		}

		// Job 13's equip templates from the equip page's 装备模板 (the server's list, none yet): 保存模板 saves the equipment worn
		// (the sword) as 模板1, 模板2, 模板3 on the server; a fourth is refused by the client at the world's limit of 3.
		[Fact]
		public void EquipTemplatesAreSavedOnTheServerUpToTheLimit()
		{
			FieldMain field = Play.ToField(out GameMain main, started: () => GameServer.Server.World.FindCharacter("norvelinpf_13800000001").equips[0] = 3);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			Play.StatusMenu(main, field);
			Play.ClickText("装备");
			Play.Frames(10);
			Play.ClickText("装备模板");
			Play.Until(main, () => Showing("没有模板。") != null);
			System.Func<string> state = () => Play.Get(Play.Get(Play.Get(field.sceneList.statusMenu, "_stateEquip"), "_equipTemplate"), "_stateId").ToString();
			for (int i = 0; i < 3; i++)
			{
				Play.Frames(10);
				Play.ClickText("保存模板");
				Play.Until(main, () => state() == "WaitOkPopup");
				Play.Frames(20);
				Text ok = null;	// the newest popup's OK (popups lie side by side on their canvas)
				foreach (var t in Object.FindObjectsOfType<Text>()) if (t.text == "OK" && t.gameObject.activeInHierarchy && (ok == null || t.transform.GetSiblingIndex() > ok.transform.GetSiblingIndex())) ok = t;
				Play.Click(ok.transform.parent.GetChild(ok.transform.GetSiblingIndex() - 2).gameObject);
				Play.Until(main, () => state() == "Update");
			}
			Play.Frames(10);
			Play.ClickText("保存模板");
			Play.Frames(10);
			bool refused = Showing("模板已达到上限。") != null;
			var names = rika.equipTemplates.ConvertAll(t => t.name + ":" + t.main[0]);
			Play.Stop(main);

			Assert.Equal(new[] { "模板1:3", "模板2:3", "模板3:3" }, names);
			Assert.True(refused);
		}

		// Job 13's template applied: the world's 模板1 (the sword) is picked by a tap on its row's 选择 (inside the list's touch
		// area) and 使用模板 with no slot chosen gets it from the server, which then equips the set (EquipAll); the weapon slot shows 铁剑 (no bag
		// row previewed); renamed by typing, the server keeps the name; 关闭 and 返回 close to the walking field.
		[Fact]
		public void EquipTemplatePickedByItsRowIsAppliedByTheServer()
		{
			GameServer.World.Character rika = null;
			FieldMain field = Play.ToField(out GameMain main, started: () => (rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).equipTemplates.Add(new GameServer.World.EquipTemplate { name = "模板1", main = new long[] { 3, 0, 0, 0, 0, 0, 0, 0 }, avatar = new long[8] }));
			Play.StatusMenu(main, field);
			Play.ClickText("装备");
			Play.Frames(10);
			Play.ClickText("装备模板");
			Play.Until(main, () => Showing("模板1") != null);
			Play.Frames(10);
			Play.Click(Showing("选择").gameObject);
			Play.Frames(3);
			Play.ClickText("使用模板");
			Play.Until(main, () => rika.equips[0] == 3 && Showing("铁剑") != null);
			long weapon = rika.equips[0];
			string slot = GameObject.Find("UIEquipPartsMenu").transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
			// 改名: a tap on the name field opens the old keyboard, the name typed (Return decides) is registered (注册): the server keeps it
			Play.UntilStatusMenuReady(main, field);
			bool potion = Showing("回复药") != null;	// no slot chosen: the closed item list is not rebuilt and previewed
			Play.ClickText("改名");
			Play.Frames(10);
			var nameField = ((StatusMenuUI)Play.Get(field.sceneList.statusMenu, "_menuUi")).uiMoodMessageWindow.getUIInputText();
			Play.Click(((UIWrapButton)Play.Get(nameField, "uiButton")).getMainObj().gameObject);
			Play.Frames(3);
			Play.Keys("Dawn");
			Play.ClickText("注册");
			Play.Until(main, () => rika.equipTemplates[0].name == "Dawn" && Showing("Dawn") != null);
			Play.ClickText("关闭", GameObject.Find("EquipItemListWindow").transform);
			Play.Frames(20);
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			Play.Stop(main);

			Assert.Equal(3, weapon);
			Assert.Equal("铁剑", slot);
			Assert.False(potion);
		}

		// Job 13's sub equipment: 斩击's passive (master/ability_effect.txt) opens two sub-equip slots while 铁剑 is worn, so the
		// sub-equip page opens once the sword is equipped; its first slot takes 护身符 (the server keeps it and sends it back).
		[Fact]
		public void SubEquipPageOpensWithTheSwordAndTakesTheCharm()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			Play.StatusMenu(main, field);
			Play.ClickText("装备");
			Play.Frames(10);
			bool closedWithoutSword = GameObject.Find("UISubEquipMenu") == null;
			System.Action<GameObject> equipFirstRow = slot =>
			{
				Play.Click(slot);
				Play.Frames(10);
				Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject);
				Play.UntilStatusMenuReady(main, field);
				Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(3).GetChild(2).gameObject);	// 装备
				Play.UntilStatusMenuReady(main, field);
			};
			equipFirstRow(GameObject.Find("UIEquipPartsMenu").transform.GetChild(0).GetChild(2).gameObject);	// the weapon slot: 铁剑
			Transform sub = GameObject.Find("UISubEquipMenu").transform;
			int slots = sub.childCount;
			equipFirstRow(sub.GetChild(0).GetChild(2).gameObject);
			Play.Until(main, () => rika.subEquips.Length > 0 && rika.subEquips[0] != 0);
			string shown = sub.GetChild(0).GetChild(1).GetComponent<Text>().text;
			Play.Stop(main);

			Assert.True(closedWithoutSword);
			Assert.Equal(2, slots);
			Assert.Equal("护身符", shown);
			Assert.Equal(new long[] { 16, 0 }, rika.subEquips);	// the charm's unique id: its place in the world's bag
		}

		// Job 21 from a tap by the JobMaster NPC (its script's ScriptEventPlayer.CallJobChange): the first-time guide, the job list
		// of rank 1 (no change button on the current job), 魔法师 confirmed with Yes; the server keeps the new job, the menu closes and the side menu works again.
		[Fact]
		public void JobChangeFromTheNpcScriptChangesTheJob()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.Walk('s', 45); Play.Walk('d', 60);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => Showing("×") != null);
			Play.ClickText("×");
			Play.Frames(10);
			Play.ClickText("转职列表");
			Play.Until(main, () => Showing("魔法师") != null);
			Play.Frames(10);
			bool currentJobButton = Showing("战士").transform.parent.GetChild(2).gameObject.activeSelf;
			Play.Click(Showing("魔法师").transform.parent.GetChild(2).gameObject);	// the row's change button
			Play.Until(main, () => Showing("要转职为魔法师吗？") != null);
			Play.Frames(10);
			Text yes = Showing("是");
			Play.Click(yes.transform.parent.GetChild(yes.transform.GetSiblingIndex() - 2).gameObject);	// the label's button
			System.Func<int> job = () => field.saveData.GetCharacterStatus(field.saveData.GetPlayer().id).growth.jobId;
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && job() != 1, 120);
			Play.Frames(10);
			FieldState state = field.GetState();
			bool listShown = Showing("一阶职业") != null;
			int serverJob = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").jobId;
			Play.SideMenu(field, "状态");	// the side menu takes input again
			Play.Until(main, () => field.sceneList.statusMenu != null, 30);
			bool statusOpened = field.sceneList.statusMenu != null;
			Play.Stop(main);

			Assert.True(statusOpened);
			Assert.False(currentJobButton);
			Assert.Equal(2, job());
			Assert.Equal(2, serverJob);
			Assert.Equal(FieldState.WalkNormal, state);
			Assert.False(listShown);
		}

		// Job 14 from the side panel: deck 3 (empty) is refused; deck 2 gets 快击 and becomes current (the server keeps it);
		// 斩击's level-up takes 100 gold and a 兽骨 (server and bag), then the next level's two 兽骨 are lacking: 升级 disabled.
		[Fact]
		public void SkillMenuEditsTheDeckAndLevelsASkillUp()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			Play.SideMenu(field, "技能");
			Play.Frames(30);
			Play.ClickText("编辑主角技能组");
			Play.Frames(10);
			Play.ClickText("3");
			Play.Frames(3);
			Play.ClickText("确定");
			Play.Frames(10);
			bool refused = Showing("技能组中没有技能。") != null;
			Play.ClickText("2");
			Play.Frames(3);
			Play.ClickText("快击");
			Play.Frames(3);
			Play.ClickText("确定");
			Play.Until(main, () => rika.currentDeck == 1);
			Play.Frames(10);
			int current = field.saveData.GetPlayer().status.statusSkill.currentSkillDeckIndex;
			Play.ClickText("技能升级");
			Play.Frames(10);
			Play.ClickText("升级");
			Play.Until(main, () => Showing("斩击  Lv 2 / 3") != null);
			Play.Frames(3);
			bool enabled = ((LegacyUIRawImageButton)Play.Get(Play.Get(field.sceneList.skillMenu, "_levelUp"), "_levelUpButton")).GetEnableControl();
			int gold = field.userData.inventory.gold.money;
			Play.Stop(main);

			Assert.True(refused);
			Assert.Equal(new[] { 3, 0, 0, 0, 0, 0 }, rika.decks[1]);
			Assert.Equal(1, current);
			Assert.Equal(2, rika.skills[0][1]);
			Assert.Equal(900, gold);
			Assert.False(enabled);
		}

		// Job 15 from the navi menu: 培养's 强化 uses 力量果实 (4 each, limit 10): twice, the third refused by the server;
		// 重置 clears the build; 礼物's 赠送 gives 花束 (the server takes it from the bag, favorability 10).
		[Fact]
		public void PartnerBuildUpAndPresentFromTheNaviMenu()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			System.Action<string> navi = text =>
			{
				Play.Frames(10);
				Play.NaviMenu(field, text);
				Play.Frames(30);
			};
			navi("培养");
			Play.ClickText("强化");
			Play.Frames(20);
			Play.ClickText("力量果实×3");
			foreach (string shown in new[] { "Lily  强化值 4 / 10", "Lily  强化值 8 / 10", "强化失败。" })
			{
				Play.Frames(3);
				Play.ClickText("使用");
				Play.Until(main, () => Showing(shown) != null && !(bool)Play.Get(field.sceneList.partnerBuildupMenu, "_waiting"));
			}
			Play.Frames(10);
			bool refused = Showing("强化失败。") != null && Showing("Lily  强化值 8 / 10") != null;
			int power = rika.partnerBuild[1];
			Play.ClickText("重置");
			Play.Frames(10);
			Play.Click(GameObject.Find("PartnerBuildUp").transform.GetChild(4).GetChild(2).gameObject);	// the window's 重置
			Play.Until(main, () => Showing("已重置。") != null && Showing("Lily  强化值 0 / 10") != null);
			int reset = rika.partnerBuildValue + field.saveData.GetPartner().status.buildData.buildValue;
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			navi("礼物");
			Play.ClickText("赠送礼物");
			Play.Frames(20);
			Play.ClickText("花束×2");
			Play.Frames(3);
			Play.ClickText("赠送");
			Play.Until(main, () => Showing("好感度 10") != null);
			int flowers = field.userData.inventory.bag.GetItemDataByMstId(100006).stack;
			Play.Stop(main);

			Assert.True(refused);
			Assert.Equal(8, power);
			Assert.Equal(0, reset);
			Assert.Equal(1, flowers);
			Assert.Equal(10, rika.partnerFavorability);
		}

		// Job 14's deck edit: the sort button turns the skills' order (UISkillListSort; ties by id): default ↓ puts 轻击 first; on to
		// attack ↓ (重击 40, 斩击 25, 快击 10, 轻击 5), the button showing the order's name.
		[Fact]
		public void SkillDeckEditSortsTheSkillsByTheChosenOrder()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.SideMenu(field, "技能");
			Play.Frames(30);
			Play.ClickText("编辑主角技能组");
			Play.Frames(10);
			object edit = Play.Get(field.sceneList.skillMenu, "_deckEdit");
			var sort = (LegacyUIRawImageButton)Play.Get(edit, "_sortButton");
			var list = (System.Collections.Generic.List<UISkillListData>)Play.Get(edit, "_list");
			System.Func<string> order = () => string.Join(" ", list.ConvertAll(d => d.masterData.name));
			Play.Click(sort);
			Play.Frames(3);
			string byIdDesc = order();
			for (int i = 0; i < 8; i++)
			{
				Play.Click(sort);
				Play.Frames(3);
			}
			string byAttackDesc = order();
			bool named = Showing("攻击力↓") != null;
			Play.Stop(main);

			Assert.Equal("轻击 快击 重击 斩击", byIdDesc);
			Assert.Equal("重击 斩击 快击 轻击", byAttackDesc);
			Assert.True(named);
		}

		// Job 15's 突破 from the navi menu's 培养: break 1 takes one 突破石 (the server raises the build limit 10 -> 15); break 2 takes
		// two, so the one left is refused by the client (突破材料不足。) and nothing is sent.
		[Fact]
		public void PartnerLimitBreakTakesTheStepsItemsAndRaisesTheLimit()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			Play.Frames(10);
			Play.NaviMenu(field, "培养");
			Play.Frames(30);
			Play.ClickText("突破");
			Play.Frames(20);
			Play.ClickText("突破石×2");
			Play.Frames(3);
			GameObject action = GameObject.Find("PartnerBuildUp").transform.GetChild(4).GetChild(2).gameObject;
			Play.Click(action);
			Play.Until(main, () => Showing("Lily  突破 1 / 2") != null);
			int limit = field.saveData.GetPartner().status.buildData.buildLimit;
			Play.ClickText("突破石×1");
			Play.Frames(3);
			Play.Click(action);
			Play.Frames(10);
			bool refused = Showing("突破材料不足。") != null;
			int stones = field.userData.inventory.bag.GetItemDataByMstId(100010).stack;
			Play.Stop(main);

			Assert.Equal(15, limit);
			Assert.True(refused);
			Assert.Equal(1, rika.partnerLimitBreak);
			Assert.Equal(1, stones);
		}

		// Job 50 from the field: Rika's registered mount (world.json rides) shows the field's ride button 骑乘; a push runs
		// RideStartMain, the server starts the ride (下坐骑) and sends the mount (a Pet entrant whose parent is Rika): she sits on
		// its seat (master/ride_coordinate) and the field camera looks 2 m higher; a few steps to map 1001's ride harvest point
		// bring the harvest info, its button over Rika opens the harvest screen, the server gives the items (兽骨 x2); a second
		// push ends the ride: the mount leaves and the camera comes down. No frame logs an exception (the seat's late update
		// once the ride ends after a map change).
		[Fact]
		public void RideButtonStartsAndEndsTheRideFromTheField()
		{
			int thrown = 0;
			Application.LogCallback count = (text, stack, type) => { if (type == LogType.Exception) thrown++; };
			Application.logMessageReceived += count;
			FieldMain field = Play.ToField(out GameMain main);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			LegacyUIRawImageButton button = field.uiCommon.uiRideStartButton;
			Character leader = field.GetLeaderCharacter();
			Play.Until(main, () => Showing("骑乘") != null && leader.IsModelReady());
			float lookBefore = CameraManager.CameraField.Posture.LookAt.y;
			Play.Click(button);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && Showing("下坐骑") != null && leader.IsRiding(), 120);
			bool riding = rika.riding && field.userData.rideList.IsRiding();
			Character mount = field.fieldContext.characterManager.GetPetById(leader.rideController.GetRideMobCharacterId());
			Play.Frames(60);
			float lookRiding = CameraManager.CameraField.Posture.LookAt.y;
			Play.Walk('w', 5);
			var harvest = (UIRideHarvestIcon)Play.Get(field, "_rideHarvestIcon");
			Play.Until(main, () => harvest.IsActive());
			Play.Click((LegacyUIRawImageButton)Play.Get(harvest, "uiHarvestButton"));
			Play.Until(main, () => Showing("兽骨 x2") != null && Showing("坐骑采集") != null);
			int bones = field.userData.inventory.bag.CheckExistCountByMstId(100002);
			Play.ClickText("注册");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && Showing("下坐骑") != null);
			Play.Walk('s', 5); Play.Walk('a', 41); Play.Walk('w', 33);	// into trigger 2 at (-10, 0, 8): the old mine (map 1004), riding on
			Play.Until(main, () => field.fieldContext.mapManager.mapId == 1004 && field.GetState() == FieldState.WalkNormal && leader.IsRiding());
			Character kept = field.fieldContext.characterManager.GetPetById(leader.rideController.GetRideMobCharacterId());
			Play.Frames(60);
			float lookKept = CameraManager.CameraField.Posture.LookAt.y;
			Play.Click(button);
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal && Showing("骑乘") != null && Character.IsNullOrDestroy(kept), 120);
			Play.Frames(60);
			bool off = !rika.riding && !field.userData.rideList.IsRiding() && field.userData.rideList.IsRideActive() && leader.rideController == null;
			float lookAfter = CameraManager.CameraField.Posture.LookAt.y;
			Play.Stop(main);
			Application.logMessageReceived -= count;

			Assert.True(riding);
			Assert.Equal((leader.NetworkId, "草原马"), (mount.parentCharacterId, mount.selfObject.name));
			Assert.Equal(2.0f, lookRiding - lookBefore, 1);
			Assert.Equal(3, bones);
			Assert.True(off);
			Assert.Equal(leader.NetworkId, kept.parentCharacterId);
			Assert.Equal(lookRiding, lookKept, 1);
			Assert.Equal(lookBefore, lookAfter, 1);
			Assert.Equal(0, thrown);
		}

		// Job 50's ride menu (status menu 坐骑): 突破 takes the next break's gold and 突破石 (master/ride_limit_break, the
		// server's world.json rideLimitBreaks); 外观 opens 红鬃马 for a 红宝石 (ride_open_look, rideLooks) and 更换 puts it on;
		// the look list's 关闭 brings the mount list back, the panel's 返回 the status page, whose 返回 the walking field.
		[Fact]
		public void RideMenuBreaksTheLimitAndOpensAndSetsALook()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var rika = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
			// each tap once the screen before it has settled (popups open and close in turn)
			System.Action<string[]> taps = texts => { foreach (string text in texts) { Play.Frames(20); Play.ClickText(text); } };
			Play.StatusMenu(main, field);
			taps(new[] { "坐骑", "突破", "坐骑突破", "注册", "注册" });
			Play.Until(main, () => Showing("突破成功。") != null);
			int limitBreak = rika.rides[0][2];
			taps(new[] { "OK", "外观", "使用", "解锁", "解锁外观", "注册", "注册" });
			Play.Until(main, () => Showing("外观已解锁。") != null);
			taps(new[] { "OK", "更换" });
			Play.Until(main, () => rika.rides[0][3] == 2);
			int gold = field.userData.inventory.gold.money, stones = field.userData.inventory.bag.CheckExistCountByMstId(100010);
			Play.Frames(20);
			Play.ClickText("关闭", GameObject.Find("SkinList").transform);
			Play.Until(main, () => Showing("坐骑列表") != null);
			Transform ridePanel = GameObject.Find("SidePanelController").transform.GetChild(1);
			Play.ClickText("返回", ridePanel);
			Play.Until(main, () => !ridePanel.gameObject.activeInHierarchy);
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			Play.Stop(main);

			Assert.Equal(1, limitBreak);
			Assert.Equal((900, 1), (gold, stones));
			Assert.Equal(new[] { 1, 1, 1, 2, 1, 2 }, rika.rides[0]);
		}

		class SoundHost : MonoBehaviour { }

		static T Ask<T>(PeerConnection peer, RequestPacketBase req, EventCode code) where T : EventPacketBase, new()
		{
			var queue = new EventPacketQueue();
			Assert.True(peer.Send(req));
			T ev = null;
			NetworkTests.Pump(peer, queue, () => (ev = queue.PopEventPacket<T>(code)) != null);
			Assert.NotNull(ev);
			return ev;
		}

		[Fact]
		public void StatusMenuStartDataComesFromTheWorldAndTheMoodIsKept()
		{
			PeerConnection peer = NetworkTests.Connect();
			NetworkTests.Check(peer, "player1");
			StatusEvent status = Ask<StatusEvent>(peer, new EnterFieldReq(1001), EventCode.Status);
			JobListEvent jobs = Ask<JobListEvent>(peer, new JobListReq(), EventCode.JobList);
			MyMoodEvent changed = Ask<MyMoodEvent>(peer, new FriendMoodChangeReq("你好"), EventCode.MyMood);
			OtherMoodEvent mood = Ask<OtherMoodEvent>(peer, new OtherMoodReq(101), EventCode.OtherMood);
			peer.DisconnectNow();
			GameServer.Server.Stop();

			// the party's status as the field keeps it: a current skill deck and equip slots, so the parameters can be calculated
			Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "briletro-charmenu-" + System.Guid.NewGuid().ToString("N"));
			Hardware.Initialize(new HardwareInitParam { entryPoint = new GameObject("GameMain").AddComponent<SoundHost>() });
			GlobalData.Initialize(new LegacyUICreatorResources());
			SaveData saveData = GlobalData.saveData;
			CharacterData player = saveData.GetPlayer();
			player.id = status.playerStatuses[0].characterId;
			player.status = new CharacterStatus();
			player.status.FromPacket(status.playerStatuses[0]);
			player.status.CalculateParameterAll(GlobalData.masterDatas, saveData, new ItemBag());
			Assert.Equal(101, player.id);
			Assert.Equal("战士", GlobalData.masterDatas.masterJobData.GetById(player.status.growth.jobId).jobName);
			Assert.Equal(6, player.status.statusSkill.GetCurrentSkillDeck().skillIds.Length);
			Assert.NotNull(status.playerStatuses[0].avatarLook.humanAvatar);

			// the job list ends the status menu's first request: every world job, the current one at its level
			player.status.jobData.FromPacket(jobs);
			Assert.False(player.status.jobData.updateJobList);
			Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(player.status.jobData.jobList, j => j.jobId));

			Assert.Equal("你好", changed.Message);
			Assert.Equal("你好", mood.Mood);
			Assert.Equal(1, mood.JobId);
			GlobalData.Terminate();
		}
	}
}
