using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Job 30 as the player runs it: the side panel's Item button opens the bag; a row's Use button uses the item on the
	// leader (the server takes one from the character's bag); an item that cannot be used is refused.
	[Collection("GameMain")]
	public class ItemMenuTests
	{
		[Fact]
		public void ItemMenuUsesAPotionAndRefusesAMaterial()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			Play.SideMenu(field, "道具");
			Play.Until(main, () => field.sceneList.itemMenu != null && GameObject.Find("ItemList") != null);
			Play.Frames(30);
			int potions = bag.GetItemDataByMstId(100001).stack;
			Play.ClickRow(1);	// 兽骨: a material, not usable
			Play.Until(main, () => Play.Get(field.uiCommon.uiPopupMessageManager, "current") is object shown && (string)Play.Get(Play.Get(shown, "uiMessageWindow"), "text") == "这个道具不能在这里使用", 300);
			Play.ClickRow(0);
			Play.Until(main, () => bag.GetItemDataByMstId(100001).stack != potions, 120);
			int left = bag.GetItemDataByMstId(100001).stack;
			int serverLeft = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).items.Find(i => i.id == 100001).count;
			int bones = bag.GetItemDataByMstId(100002).stack;
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Equal(potions - 1, left);
			Assert.Equal(left, serverLeft);
			Assert.Equal(1, bones);
			Assert.Equal(FieldState.ItemMenuMode, state);
		}

		[Fact]
		public void AnItemThatOpensAnotherScreenEndsTheMenuWithThatScreen()
		{
			var item = new ItemData { itemEffects = new ItemEffectInfo[1] };
			item.itemEffects[0].type = CommandEffectType.PlayerRename;
			Assert.Equal(ItemMenuMain.MenuResult.PlayerRename, ItemMenuMain.GetMenuResult(item));
			item.itemEffects[0].type = CommandEffectType.AddPartnerMaxHp;
			Assert.Equal(ItemMenuMain.MenuResult.Status, ItemMenuMain.GetMenuResult(item));
			item.itemEffects[0].type = CommandEffectType.AddCureHitPoint;
			Assert.Equal(ItemMenuMain.MenuResult.None, ItemMenuMain.GetMenuResult(item));
		}

		// Job 27: the navi menu's Other, then 礼物箱 opens the present box with the server's presents; a row's 领取 and the
		// confirm's Yes take the present (the server moves it into the bag, the box shows one fewer); Back closes to the field.
		[Fact]
		public void PresentBoxFromTheNaviMenuTakesAPresentIntoTheBag()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			int potions = bag.GetItemDataByMstId(100001).stack;
			Play.Frames(10);
			Play.NaviMenu(field, "其他");
			Play.Frames(20);
			Play.ClickText("礼物箱");
			PresentBoxMenuMain menu = null;
			Play.Until(main, () => (menu = field.sceneList.presentBoxMenu) != null && Play.Get(menu, "_state").ToString() == "Update");
			int presents = field.userData.presentBox.GetItemCount();
			string[] counts = { Showing("3个"), Showing("500个") };	// each present's own count
			ClickLabel("领取");	// the first row: 回复药 x3
			Play.Frames(10);
			Play.Click(ButtonOf(((UIMenuButton[])Play.Get(Play.Get(menu, "_trade"), "_buttons"))[0]));
			Play.Until(main, () => bag.GetItemDataByMstId(100001).stack != potions, 120);
			Play.Frames(10);
			int left = field.userData.presentBox.GetItemCount();
			int stack = bag.GetItemDataByMstId(100001).stack;
			menu.OnPointerUpMenuBackButton(true);	// the side panel's Back
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Equal(2, presents);
			Assert.Equal(new[] { "3个", "500个" }, counts);
			Assert.Equal(1, left);
			Assert.Equal(potions + 3, stack);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Job 23: a tap by the shop NPC opens its shop; the first row's exchange asks the trade (50 gold for a potion), its
		// 注册 buys (the server takes the gold from the bag it keeps and gives the potion), the alert's OK, then 关闭 goes back.
		[Fact]
		public void NpcShopBuysAPotionForGold()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Inventory inventory = field.userData.inventory;
			int potions = inventory.bag.GetItemDataByMstId(100001).stack;
			Play.Walk('s', 45); Play.Walk('a', 90);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			NpcShopMain shop = null;
			Play.Until(main, () => (shop = field.sceneList.npcShopMenu) != null && Play.Get(shop, "_state").ToString() == "Update");
			Play.Frames(5);
			object row = ((System.Collections.IList)Play.Get(Play.Get(shop, "_uiNpcShopItemList"), "_itemList"))[0];
			Play.Click(((LegacyUIRawImage)Play.Get(row, "_useButton")).GetRectTransform().gameObject);
			Play.Until(main, () => Play.Get(shop, "_state").ToString() == "QuestRewardConfirm", 120);
			Play.Click(ButtonOf(((UIMenuButton[])Play.Get(Play.Get(shop, "_trade"), "_buttons"))[0]));
			Play.Until(main, () => Play.Get(shop, "_state").ToString() == "AlertToUpdate", 120);
			(int, int) after = (inventory.bag.GetItemDataByMstId(100001).stack, inventory.gold.money);
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			Play.Frames(20);
			Play.Click(ButtonOf(((UIPopupWindow)Play.Get(shop, "_alert")).getButton(0)));
			Play.Until(main, () => Play.Get(shop, "_state").ToString() == "Update", 60);
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Equal((potions + 1, 950), after);
			Assert.Equal((potions + 1, 950), (server.items.Find(i => i.id == 100001).count, server.gold));
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// To the field, then a tap by the Blacksmith NPC (6, 0, -3) until its screen is ready.
		static FieldMain ToBlacksmith(out GameMain main)
		{
			FieldMain field = Play.ToField(out main);
			Play.Walk('s', 45); Play.Walk('d', 90);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			GameMain game = main;
			Play.Until(game, () => field.sceneList.blackSmith != null && !field.sceneList.blackSmith.isBusy());
			Play.Frames(10);
			return field;
		}

		// Job 20: a tap by the Blacksmith NPC opens the blacksmith; 强化 lists the equipment (LegacyUIBlackSmithItemList), 铁剑's
		// 选择 shows it in the information panel and lists the materials, 兽骨's 选择 shows the gold it costs (50: rarity 3's build
		// gold for a level), the panel's 强化 builds it (the server takes the gold and the material and raises the level); 返回 goes back.
		[Fact]
		public void BlacksmithBuildsTheIronSwordUpAtTheNpc()
		{
			FieldMain field = ToBlacksmith(out GameMain main);
			Inventory inventory = field.userData.inventory;
			BlackSmithMenuMain menu = field.sceneList.blackSmith;
			Play.ClickText("强化");
			Play.Frames(10);
			Pick(menu, 0);
			Play.Frames(10);
			long swordId = ((UniqueItemData)Play.Get(menu, "_target")).uniqueId;
			Pick(menu, 0);
			Play.Frames(3);
			string cost = Showing("50金币");
			Play.Click(Confirm(menu));
			Play.Until(main, () => Showing("强化成功。") != null, 120);
			(int, int, bool) after = (inventory.bag.GetItemData(swordId).buildup, inventory.gold.money, inventory.bag.GetItemDataByMstId(100002) == null);
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			Play.Frames(20);
			Play.ClickText("OK");
			menu.OnPointerUpMenuBackButton(true);	// the side panel's Back
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.NotNull(cost);
			Assert.Equal((1, 950, true), after);
			Assert.Equal((1, 950, false), (server.items.Find(i => i.uniqueId == swordId).buildup, server.gold, server.items.Exists(i => i.id == 100002)));
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// The build's rule: the material's exp climbs the levels of 铁剑's table (100, 150, ... 550 exp) up to rarity 3's cap 10,
		// 50 gold each level gained; exp short of the next level gains none and costs nothing.
		[Fact]
		public void BuildUpClimbsTheLevelTableUpToTheRarityCap()
		{
			Play.ToField(out GameMain main);
			MasterDatas m = GlobalData.masterDatas;
			System.Func<int, int, BuildupParams> build = (level, exp) =>
				BlackSmithMenuMain.GetBuildupParams(new UniqueItemData { itemId = 200001, buildup = level }, exp, m);
			BuildupParams two = build(0, 300), none = build(8, 400), cap = build(8, 5000);
			Play.Stop(main);

			Assert.Equal((2, 100, false), (two.buildUpLevel, two.costGold, two.isLevelMax));
			Assert.Equal((8, 0, false), (none.buildUpLevel, none.costGold, none.isLevelMax));
			Assert.Equal((10, 100, true), (cap.buildUpLevel, cap.costGold, cap.isLevelMax));
		}

		// Job 18: a tap by the Market NPC opens the market; 购买 lists the market's items, 回复药's 选择 searches its exhibits
		// (cheapest first), the 2 for 60's 购买 checks the price and a second 购买 buys it (the server takes the gold, gives the
		// potions and takes the exhibit off: the search shows the other one only).
		[Fact]
		public void MarketSearchesAndBuysTheCheapestPotions()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Inventory inventory = field.userData.inventory;
			int potions = inventory.bag.GetItemDataByMstId(100001).stack;
			Play.Walk('s', 45); Play.Walk('a', 30);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.sceneList.marketMenu != null && Showing("购买") != null);
			Play.Frames(10);
			Play.ClickText("购买");
			Play.Frames(10);
			Play.ClickText("回复药");
			Play.ClickText("选择");
			Play.Until(main, () => Showing("回复药×2  60") != null, 120);
			Play.ClickText("回复药×2  60");
			object window = Play.Get(field.sceneList.marketMenu, "_window");
			Play.Click((LegacyUIRawImageButton)Play.Get(window, "_actionButton"));
			Play.Until(main, () => Showing("需要 60 金币。再按购买确认。") != null, 120);
			Play.Click((LegacyUIRawImageButton)Play.Get(window, "_actionButton"));
			Play.Until(main, () => Showing("购买成功。谢谢惠顾！") != null && Showing("回复药×5  200") != null, 120);
			bool gone = Showing("回复药×2  60") == null;
			(int, int) after = (inventory.bag.GetItemDataByMstId(100001).stack, inventory.gold.money);
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			field.sceneList.marketMenu.OnPointerUpMenuBackButton(true);	// the side panel's Back
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.True(gone);
			Assert.Equal((potions + 2, 940), after);
			Assert.Equal((potions + 2, 940), (server.items.Find(i => i.id == 100001).count, server.gold));
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Job 20's other pages at the Blacksmith NPC, each a target's 选择 then a material's and the panel's button or a slot tapped in
		// its slot list: 突破 breaks 铁剑's limit with its copy (300 gold, cap 10 -> 15), 精炼 refines a 红宝石 with the other (the
		// second row: the first is the target), 开孔 opens a slot with 开孔锥 (100), 镶嵌 sets the refined 红宝石 there; the server keeps each.
		[Fact]
		public void BlacksmithBreaksTheLimitRefinesOpensASlotAndSetsACore()
		{
			FieldMain field = ToBlacksmith(out GameMain main);
			Inventory inventory = field.userData.inventory;
			BlackSmithMenuMain menu = field.sceneList.blackSmith;
			// each page, its material's row, what sends it (the panel's button or the first slot) and the success line
			string[][] steps = { new[] { "突破", "0", "button", "突破成功。" }, new[] { "精炼", "1", "button", "精炼成功。" },
				new[] { "开孔", "0", "slot", "开孔成功。" }, new[] { "镶嵌", "0", "slot", "镶嵌成功。" } };
			var shown = new System.Collections.Generic.List<string>();
			foreach (string[] step in steps)
			{
				Play.ClickText(step[0], GameObject.Find("SidePanelController").transform);
				Play.Frames(10);
				Pick(menu, 0);
				Play.Frames(10);
				Pick(menu, int.Parse(step[1]));
				Play.Frames(3);
				Play.Click(step[2] == "button" ? Confirm(menu) : ((LegacyUIRawImageButton[])Play.Get(Play.Get(Play.Get(menu, "_info"), "_equipSlotList"), "_rows"))[0]);
				Play.Until(main, () => Showing(step[3]) != null, 120);
				shown.Add(Showing(step[3]));
				Play.Frames(20);	// the alert opens
				Play.ClickText("OK");
				Play.Frames(10);
			}
			UniqueItemData sword = inventory.bag.GetItemDataByMstId(200001);
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			var serverSword = server.items.Find(i => i.uniqueId == sword.uniqueId);
			Play.Stop(main);

			Assert.Equal(new[] { "突破成功。", "精炼成功。", "开孔成功。", "镶嵌成功。" }, shown);
			Assert.Equal((1, 550, 1), (sword.overLimit, inventory.gold.money, inventory.bag.CheckExistCountByMstId(200001)));
			Assert.True(sword.itemSlotDatas[0].opened && sword.itemSlotDatas[0].uniqueId != 0 && !sword.itemSlotDatas[1].opened && inventory.bag.GetItemDataByMstId(100008) == null);
			Assert.Equal((1, 550, true), (serverSword.limitBreak, server.gold, server.items.Find(i => i.uniqueId == serverSword.slotJewel[0]) == null));
		}

		// Job 20's awaken page: 觉醒 lists the equipment with an awaken entry (master/equip_awaken.txt), 铁剑's 选择 its forms, the form
		// 觉醒铁剑's 选择 shows its costs (200 gold, 兽骨×1); the panel's 觉醒 turns it into a new 觉醒铁剑 (server and bag); after 返回 the
		// other 铁剑's form, tapped, shows the bone lacking (held 0) and its 觉醒 takes no push.
		[Fact]
		public void BlacksmithAwakensTheSwordThenLacksTheBone()
		{
			FieldMain field = ToBlacksmith(out GameMain main);
			Inventory inventory = field.userData.inventory;
			BlackSmithMenuMain menu = field.sceneList.blackSmith;
			Play.ClickText("觉醒");
			Play.Frames(10);
			Pick(menu, 0);
			Play.Frames(10);
			Pick(menu, 0);
			Play.Frames(3);
			string costs = Showing("200金币") + " " + Showing("兽骨");
			Play.Click(Confirm(menu));
			Play.Until(main, () => Showing("觉醒成功。") != null, 120);
			Play.Frames(20);
			Play.ClickText("OK");
			Play.Frames(10);
			Play.ClickText("返回");
			Play.Frames(10);
			Pick(menu, 0);
			Play.Frames(10);
			Play.ClickText("觉醒铁剑", Row(menu, 0));
			Play.Frames(3);
			bool lacking = Showing("0个") != null && !Confirm(menu).IsEnableControlReserve();
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			Play.Stop(main);

			Assert.Equal("200金币 兽骨", costs);
			Assert.True(lacking);
			Assert.Equal((1, 1, 0, 800), (inventory.bag.CheckExistCountByMstId(100030), inventory.bag.CheckExistCountByMstId(200001), inventory.bag.CheckExistCountByMstId(100002), inventory.gold.money));
			Assert.Equal((1, 1, 800), (server.items.FindAll(i => i.id == 100030).Count, server.items.FindAll(i => i.id == 200001).Count, server.gold));
		}

		// The build's cap: a limit break raises it by rarity 3's step (10 -> 15 after one).
		[Fact]
		public void LimitBreakRaisesTheBuildCap()
		{
			Play.ToField(out GameMain main);
			MasterDatas m = GlobalData.masterDatas;
			BuildupParams capped = BlackSmithMenuMain.GetBuildupParams(new UniqueItemData { itemId = 200001, buildup = 10 }, 5000, m);
			BuildupParams broken = BlackSmithMenuMain.GetBuildupParams(new UniqueItemData { itemId = 200001, buildup = 10, overLimit = 1 }, 5000, m);
			Play.Stop(main);

			Assert.Equal((10, 0), (capped.buildUpLevel, capped.costGold));
			Assert.Equal((15, 250, true), (broken.buildUpLevel, broken.costGold, broken.isLevelMax));
		}

		// Job 18's selling at the Market NPC: 出售 lists Rika's sold exhibit (兽骨 80) and the bag at the market's prices; the sold
		// one's 出售 twice collects its 80 gold, 回复药×5's twice exhibits it (出售中), its 出售中 row's twice cancels it (back in the
		// bag); 估价 then 兽骨's twice trades it in for 15.
		[Fact]
		public void MarketCollectsTheSoldPriceExhibitsCancelsAndTradesIn()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Inventory inventory = field.userData.inventory;
			Play.Walk('s', 45); Play.Walk('a', 30);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.sceneList.marketMenu != null && Showing("出售") != null);
			Play.Frames(10);
			string[][] steps = { new[] { "出售", "兽骨×1  80 已售出", "可领取 80 金币。再按出售领取。", "已领取售出的金币。" },
				new[] { null, "回复药×5  150", "以 150 金币出售。再按出售确认。", "已开始出售。" },
				new[] { null, "回复药×5  150 出售中", "取消出售，物品放回背包。再按出售确认。", "已取消出售，物品已放回背包。" }, new[] { "估价", "兽骨×1  15", "可得 15 金币。再按估价确认。", "收购完成，谢谢！" } };
			foreach (string[] step in steps)
			{
				if (step[0] != null)
				{
					Play.ClickText(step[0]);
				}
				Play.Until(main, () => Showing(step[1]) != null, 120);
				Play.ClickText(step[1]);
				for (int i = 2; i < 4; i++)
				{
					Play.Click((LegacyUIRawImageButton)Play.Get(Play.Get(field.sceneList.marketMenu, "_window"), "_actionButton"));
					Play.Until(main, () => Showing(step[i]) != null, 120);
				}
			}
			(int, int, bool) after = (inventory.gold.money, inventory.bag.CheckExistCountByMstId(100001), inventory.bag.GetItemDataByMstId(100002) == null);
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			Play.Stop(main);

			Assert.Equal((1095, 5, true), after);
			Assert.Equal((1095, 0, 5), (server.gold, server.exhibits.FindAll(e => e.itemId == 100001).Count, server.items.Find(i => i.id == 100001).count));
		}

		// Jobs 30 and 27: the bag's sort popup's 稀有度（高） puts 惊喜礼盒 first, its Use brings a surprise present (回复药 ×2, the
		// server's SurpriseItemPresent); the side panel's 返回 closes the bag and the walk shows the present (Rika, 回复药×2), OK ends it.
		[Fact]
		public void SortedBagUsesASurpriseBoxAndTheWalkShowsThePresent()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			int potions = bag.GetItemDataByMstId(100001).stack;
			Play.SideMenu(field, "道具");
			Play.Until(main, () => field.sceneList.itemMenu != null && Showing("排序") != null);
			Play.Frames(10);
			Play.ClickText("排序");
			Play.Until(main, () => Showing("稀有度（高）") != null, 60);
			Play.Click(System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "稀有度（高）").gameObject);
			Play.ClickText("注册");
			Play.Frames(10);
			bool first = System.Array.Exists(GameObject.Find("ItemList").transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "惊喜礼盒");
			Play.ClickRow(0);
			Play.Until(main, () => bag.GetItemDataByMstId(100009) == null, 120);
			Play.ClickText("返回");
			Play.Until(main, () => field.GetState() == FieldState.SurpriseItemPresentMenuMode && Showing("回复药×2") != null, 120);
			Play.Frames(30);
			Play.ClickText("OK");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			int after = bag.GetItemDataByMstId(100001).stack;
			Play.Stop(main);

			Assert.True(first);
			Assert.Equal(potions + 2, after);
		}

		// the blacksmith list's n-th row's 选择, and the information panel's button
		private static void Pick(BlackSmithMenuMain menu, int n)
		{
			Play.ClickText("选择", Row(menu, n));
		}

		private static Transform Row(BlackSmithMenuMain menu, int n)
		{
			return ((LegacyUIListBase<UIBlackSmithItemData, LegacyUIBlackSmithItem>)Play.Get(Play.Get(menu, "_itemList"), "_scrollArea")).GetItem(n).gameObject.transform;
		}

		private static LegacyUIRawImageButton Confirm(BlackSmithMenuMain menu)
		{
			return (LegacyUIRawImageButton)Play.Get(Play.Get(menu, "_info"), "_uiConfirmButton");
		}

		private static string Showing(string text)
		{
			foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>()) if (t.text == text && t.gameObject.activeInHierarchy) return text;
			return null;
		}

		// Job 19: a tap by the warehouse NPC opens the warehouse; 存入 lists the bag with counts (5个), a row's 选择 and the list's 存入 with the popup's 注册 move
		// 兽骨 into the warehouse; 返回, 取出 and the same steps take it back into the bag (the server keeps both).
		[Fact]
		public void WarehouseDepositsAndWithdrawsAnItem()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			Play.Walk('s', 45); Play.Walk('a', 60);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			Play.Until(main, () => field.GetState() == FieldState.Warehouse, 60);
			Play.Frames(30);
			Play.ClickText("存入");
			Play.Frames(30);
			string count = Showing("5个");	// 回复药's row: its count
			MoveRow(main, field, 1);	// 兽骨
			(bool, int, int) deposited = (bag.GetItemDataByMstId(100002) == null, server.storage.Count, field.userData.warehouse.GetAllItemCount());
			Play.ClickText("返回");
			Play.Frames(20);
			Play.ClickText("取出");
			Play.Frames(30);
			MoveRow(main, field, 0);
			(int, int) withdrawn = (bag.GetItemDataByMstId(100002).stack, server.storage.Count);
			Play.ClickText("返回");
			Play.Frames(20);
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Equal("5个", count);
			Assert.Equal((true, 1, 1), deposited);
			Assert.Equal((1, 0), withdrawn);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Job 16: the navi menu's 道具合成 lists the server's recipes with the first (鱼饵 from 兽骨) selected; 制作 and its confirm
		// start it in the first empty slot (the server takes the bone; the slot shows its 5 minutes left), 取消 and its confirm
		// cancel it (the bone back, so it is made again), 缩短时间 and its confirm pay 10 gems to finish it, 领取 and its confirm
		// take the bait into the bag; 排序's reverse id order lists 铁剑 first, 筛选's 武器 only 铁剑; 返回 and 关闭 close it.
		[Fact]
		public void ItemSynthesisMakesBaitFromABone()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			int bait = bag.GetItemDataByMstId(100003).stack;
			Play.Frames(10);
			Play.NaviMenu(field, "道具合成");
			ItemSynthesisMenuMain menu = null;
			Play.Until(main, () => (menu = field.sceneList.itemSynthesisMenu) != null && Play.Get(menu, "_recipeInfo") != null);
			Play.Frames(20);
			string[] steps = { "制作", "取消", "制作", "缩短时间", "领取" }, slots = { "鱼饵 剩余5分钟", "空的合成栏", "鱼饵 剩余5分钟", "鱼饵 完成", "空的合成栏" };
			var button = (LegacyUIRawImageButton)Play.Get(((LegacyUIItemSynthesisSlotList)Play.Get(menu, "_slotList")).GetButton(0), "_button");
			for (int i = 0; i < steps.Length; i++) {
				Play.ClickText(steps[i]);
				Play.Frames(20);
				Play.ClickText("注册");
				Play.Until(main, () => button.GetText() == slots[i] && !field.fieldContext.connectingIcon.IsActive(), 120);	// the server's answer
				slots[i] = button.GetText();
				Play.Frames(10);
			}
			int gems = field.userData.inventory.gem.money;
			int made = bag.GetItemDataByMstId(100003).stack;
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			var rows = (LegacyUIListBase<UIRecipeListData, LegacyUIRecipeButton>)Play.Get(Play.Get(menu, "_recipeList"), "_scrollArea");
			var listed = new System.Collections.Generic.List<string>();
			foreach (string[] popup in new[] { new[] { "排序", "默认顺序（反向）", "_sortPopup" }, new[] { "筛选", "武器", "_filterPopup" } }) {
				Play.ClickText(popup[0]);
				Play.ClickText(popup[1]);
				Play.Frames(5);
				Play.ClickText("注册");
				Play.Until(main, () => !((LegacyUISortFilterRecipe)Play.Get(menu, popup[2])).IsActive());
				string names = string.Empty;
				for (int r = 0; r < rows.GetDataCount(); r++) names += " " + rows.GetData(r).finishedItemData.name;
				listed.Add(names.Trim());
			}
			Play.Frames(10);
			Play.ClickText("返回");
			Play.Until(main, () => field.sceneList.itemSynthesisMenu == null, 120);
			Play.Frames(20);
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Equal(new[] { "鱼饵 剩余5分钟", "空的合成栏", "鱼饵 剩余5分钟", "鱼饵 完成", "空的合成栏" }, slots);
			Assert.Equal(new[] { "铁剑 鱼饵", "铁剑" }, listed);
			Assert.Equal((90, 90), (gems, server.gem));
			Assert.Equal(bait + 5, made);
			Assert.Equal((bait + 5, false), (server.items.Find(i => i.id == 100003).count, server.items.Exists(i => i.id == 100002)));
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Job 36: a tap by the box gacha NPC opens box 1 (兽骨箱, four prizes); 兑换1次 and the trade's 注册 draw one prize for the
		// bone (the server picks it by weight and puts it in the bag), its result's 注册 shows the box with three left.
		[Fact]
		public void BoxGachaDrawsAPrizeForABone()
		{
			FieldMain field = Play.ToField(out GameMain main);
			ItemBag bag = field.userData.inventory.bag;
			int items = bag.CheckExistCountByMstId(100001) + bag.CheckExistCountByMstId(100003) + bag.CheckExistCountByMstId(200001);
			Play.Walk('s', 45);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			BoxGachaMenuMain menu = null;
			Play.Until(main, () => (menu = field.sceneList.boxGachaMenu) != null && Play.Get(menu, "_state").ToString() == "Update");
			Play.Frames(10);
			Play.ClickText("兑换1次");
			Play.Frames(20);
			Play.Click(ButtonOf(((UIMenuButton[])Play.Get(Play.Get(menu, "_trade"), "_buttons"))[0]));
			Play.Until(main, () => bag.GetItemDataByMstId(100002) == null, 120);
			Play.Frames(20);
			int now = bag.CheckExistCountByMstId(100001) + bag.CheckExistCountByMstId(100003) + bag.CheckExistCountByMstId(200001);
			Play.Click(ButtonOf(((UIMenuButton[])Play.Get(Play.Get(menu, "_trade"), "_buttons"))[0]));
			Play.Until(main, () => Play.Get(menu, "_state").ToString() == "Update", 60);
			int left = ((UIBoxGachaData[])Play.Get(menu, "_uiBoxGachaDatas"))[0].GetTotalBuyLimitRemain();
			Play.Stop(main);

			Assert.True(now > items);
			Assert.Equal(3, left);
		}

		// Job 36's web shop: the status menu's gem button opens it; 商店 builds the goods page (the web stand-in's product list:
		// 回复药礼包 for 100); a tap on it and Yes buy it from the server (its 100 gems for 3 potions); 兑换 builds the exchange
		// page (the server's third-currency shop: 兽骨 for 30 alchemy stones), whose product is taken for 30 of the 50 stones, then
		// refused with 20 left; 返回 takes the page away with the shop, and the goods page opened again has the purchase counted.
		[Fact]
		public void WebShopBuysFromTheGoodsPage()
		{
			void OpenShop(GameMain main, FieldMain field)
			{
				Play.Click(GameObject.Find("MoneyHeader").transform.GetChild(1).Find("RawImageButton(Clone)/Child2").gameObject);
				Play.Until(main, () => field.sceneList.webShop != null && Showing("商店") != null);
				Play.Frames(20);
				Play.ClickText("商店");
				Play.Until(main, () => Showing("回复药礼包") != null, 120);
			}
			void Take(GameMain main, string product, string answer)
			{
				Play.ClickText(product);
				Play.Frames(20);
				Play.ClickText("是");
				Play.Until(main, () => Showing(answer) != null, 120);
				Play.ClickText("OK");
				Play.Frames(10);
			}
			FieldMain field = Play.ToField(out GameMain main);
			Inventory inventory = field.userData.inventory;
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			int potions = inventory.bag.GetItemDataByMstId(100001).stack, bones = inventory.bag.GetItemDataByMstId(100002).stack;
			Play.StatusMenu(main, field);
			OpenShop(main, field);
			string[] shown = { Showing("回复药礼包"), Showing("100") };
			Take(main, "回复药礼包", "购买成功，道具已放入背包。");
			(int, int, int) bought = (inventory.gem.money, server.gem, inventory.bag.GetItemDataByMstId(100001).stack);
			Play.ClickText("兑换");
			Play.Until(main, () => Showing("兽骨") != null, 120);
			bool stones = Showing("30") != null && Showing("回复药礼包") == null;
			Take(main, "兽骨", "兑换成功，道具已放入背包。");
			Take(main, "兽骨", "兑换失败。");
			(int, int, int) taken = (inventory.kariGold.money, server.kariGold, inventory.bag.GetItemDataByMstId(100002).stack);
			Play.ClickText("返回");
			Play.Until(main, () => field.sceneList.webShop == null, 120);
			bool gone = GameObject.Find("ShopWindow") == null && GameObject.Find("ExchangeWindow") == null;
			Play.Frames(20);
			Play.ClickText("状态", GameObject.Find("SidePanelController").transform);
			Play.Until(main, () => field.sceneList.statusMenu != null && Play.Get(field.sceneList.statusMenu, "_state").ToString() == "Update");
			OpenShop(main, field);
			int counted = field.sceneList.webShop.GoodsProductDataList[0].purchase_number;
			Play.ClickText("返回");
			Play.Until(main, () => field.sceneList.webShop == null, 120);
			Play.Stop(main);

			Assert.Equal(new[] { "回复药礼包", "100" }, shown);
			Assert.Equal((0, 0, potions + 3), bought);
			Assert.True(stones);
			Assert.Equal((20, 20, bones + 1), taken);
			Assert.True(gone);
			Assert.Equal(1, counted);
		}

		// Job 36: a tap by the lottery NPC opens lottery 1 (幸运彩票, 100 gold a ticket); 购买彩票 and the trade's 注册 buy a ticket
		// (the server takes the gold and gives a six-digit number), the alert's OK, then 关闭 goes back to the field.
		[Fact]
		public void LotteryShopBuysATicketForGold()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Play.Walk('s', 45); Play.Walk('d', 30);
			Play.Click(GameObject.Find("FieldTouchPanel"));
			LotteryShopMenuMain menu = null;
			Play.Until(main, () => (menu = field.sceneList.lotteryShopMenu) != null && Play.Get(menu, "_state").ToString() == "Update");
			Play.Frames(10);
			Play.Click((LegacyUIRawImageButton)Play.Get(Play.Get(menu, "_uiLotteryShopInformation"), "_exchangeButton"));
			Play.Frames(20);
			Play.Click(ButtonOf(((UIMenuButton[])Play.Get(Play.Get(menu, "_trade"), "_buttons"))[0]));
			Play.Until(main, () => Play.Get(menu, "_state").ToString() == "ExchangeAlertToUpdate", 120);
			var tickets = ((UILotteryShopData)Play.Get(menu, "_uiLotteryShopData")).numberList;
			(int, int) gold = (field.userData.inventory.gold.money, GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).gold);
			Play.Frames(20);
			Play.Click(ButtonOf(((UIPopupWindow)Play.Get(menu, "_alert")).getButton(0)));
			Play.Until(main, () => Play.Get(menu, "_state").ToString() == "Update", 60);
			Play.ClickText("关闭");
			Play.Until(main, () => field.GetState() == FieldState.WalkNormal, 120);
			FieldState state = field.GetState();
			Play.Stop(main);

			Assert.Single(tickets);
			Assert.InRange(tickets[0].number, 100000u, 999999u);
			Assert.Equal((900, 900), gold);
			Assert.Equal(FieldState.WalkNormal, state);
		}

		// Jobs 36, 52: the status menu's gem button opens the web shop on the gem page (past the age check) with the store's
		// products (the web stand-in's coin list); a row and Yes buy it through the purchaser: its pay window asks the age
		// verification (name, ID card number: one with a wrong check digit, a birth in 1800 or the region 999999 is refused, the
		// account's verification is kept for the right one, an unknown account's refused), then Alipay registers the purchase, which the billing stand-in refuses, and the page shows the
		// purchase failed, nothing paid.
		[Fact]
		public void GemShopFromTheGemButtonBuysAndEndsNotPaid()
		{
			FieldMain field = Play.ToField(out GameMain main);
			var server = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001"));
			int gems = server.gem;
			Play.StatusMenu(main, field);
			Play.Click(GameObject.Find("MoneyHeader").transform.GetChild(1).Find("RawImageButton(Clone)/Child2").gameObject);
			Play.ClickText("60宝石（¥6）");
			Play.Frames(20);
			Play.ClickText("是");
			Play.Until(main, () => GameObject.Find("rootAgeVerify") != null);
			Play.Type(GameObject.Find("inputName"), "张三");
			foreach (string wrong in new[] { "110101199001011234", "110101180001011237", "999999199001011238" })
			{
				Play.Type(GameObject.Find("inputID"), wrong);
				Play.Click(GameObject.Find("btnSubmit"));
				Play.Until(main, () => Showing("请确认身份证号码正确") != null);
				Play.Click(GameObject.Find("rootAlert"));
			}
			Play.Type(GameObject.Find("inputID"), "110101199001011237");
			Play.Click(GameObject.Find("btnSubmit"));
			Play.Until(main, () => GameObject.Find("btnAli") != null);
			bool verified = GameServer.Server.World.accounts.Find(a => a.id == "norvelinpf_13800000001").ageVerified;
			string[] shown = { Showing("60宝石"), Showing("¥6") };
			Play.Click(GameObject.Find("btnAli"));
			Play.Until(main, () => Showing("购买失败：未完成支付。") != null, 60);
			Play.Frames(2);
			bool closed = GameObject.Find("XYPayUI(Clone)") == null;
			string unknown = null;	// the registration as the client posts it, for an account the world does not know
			NorbeMex.XYPay.GetInst().InitUserInfo("norvelinpf_13800000009", string.Empty, "android", "norvelinpf");
			NorbeMex.XYPay.GetInst().SubmitAgeVerify("张三", "110101199001011237", (ok, text) => unknown = text);
			Play.Until(main, () => unknown != null);
			Play.Stop(main);

			Assert.Equal(new[] { "60宝石", "¥6" }, shown);
			Assert.True(verified);
			Assert.True(closed);
			Assert.Equal("认证未通过, 请确认信息正确", unknown);
			Assert.Equal(gems, server.gem);
		}

		// The warehouse list's row: its 选择, the list's move button and the trade popup's 注册, until the server answers.
		private static void MoveRow(GameMain main, FieldMain field, int row)
		{
			Transform list = GameObject.Find("ItemList").transform;
			Play.Click(list.GetChild(1).GetChild(0).GetChild(0).GetChild(row).GetChild(17).gameObject);
			Play.Frames(10);
			Play.Click(list.GetChild(0).GetChild(5).GetChild(2).gameObject);
			Play.Frames(20);
			object popup = Play.Get(Play.Get(field.sceneList.warehouseMenu, "itemList"), "tradePopup");
			Play.Click(ButtonOf(((UIMenuButton[])Play.Get(popup, "inputButton"))[0]));
			Play.Frames(30);
		}

		private static void ClickLabel(string text)
		{
			foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
				if (t.text == text && t.gameObject.activeInHierarchy) { Play.Click(t.gameObject); return; }
			throw new System.ArgumentException("no label " + text);
		}

		private static GameObject ButtonOf(UIMenuButton button)
		{
			return ((CanvasPartsBase)Play.Get(Play.Get(button, "uiButton"), "objButton")).gameObject;
		}
	}
}
