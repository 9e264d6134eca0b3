using UnityEngine;
using UnityEngine.EventSystems;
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
			Play.Frames(10);
			int potions = bag.GetItemDataByMstId(100001).stack;
			ClickRow(0);
			Play.Until(main, () => bag.GetItemDataByMstId(100001).stack != potions, 120);
			int left = bag.GetItemDataByMstId(100001).stack;
			int serverLeft = GameServer.Server.BagOf(GameServer.Server.World.FindCharacter("norvelinpf_13800000001")).items.Find(i => i.id == 100001).count;
			ClickRow(1);	// 兽骨: a material, not usable
			Play.Frames(10);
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
			Play.Click((LegacyUIRawImageButton)Play.Get(field.fieldContext.uiField.uiImproveSidePanel, "_subMenuButton"));
			Play.Frames(20);
			Play.ClickText("其他");
			Play.Frames(20);
			Play.ClickText("礼物箱");
			PresentBoxMenuMain menu = null;
			Play.Until(main, () => (menu = field.sceneList.presentBoxMenu) != null && Play.Get(menu, "_state").ToString() == "Update");
			int presents = field.userData.presentBox.GetItemCount();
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
			Assert.Equal(1, left);
			Assert.Equal(potions + 3, stack);
			Assert.Equal(FieldState.WalkNormal, state);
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

		// A row's Use button, hit as the event system hits it: through the UI camera at its screen point.
		private static void ClickRow(int row)
		{
			GameObject go = GameObject.Find("ItemList").transform.GetChild(1).GetChild(0).GetChild(0).GetChild(row).GetChild(2).gameObject;
			var module = GameObject.Find("UICamera").GetComponent<BaseRaycaster>();
			Vector2 position = module.eventCamera.WorldToScreenPoint(go.transform.position);
			var hit = new RaycastResult { gameObject = go, module = module, screenPosition = position };
			var data = new PointerEventData(EventSystem.current) { position = position, pressPosition = position, pointerPressRaycast = hit, pointerCurrentRaycast = hit };
			ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
		}
	}
}
