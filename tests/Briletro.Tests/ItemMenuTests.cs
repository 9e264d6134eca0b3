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
