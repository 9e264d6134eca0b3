namespace Briletro
{
	/// <summary>
	/// Material-list message numbers of the NPC shop's message table, the same numbers NpcShopMenuMsgNo names.
	/// </summary>
	public enum UINpcShopNpcShopMenu
	{
		EMPTY = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_LIST_EMPTY,
		ZELL_NAME = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_ZELL_NAME,
		GIL_NUM_FORMAT = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_ZELL,
		NUM_FORMAT = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_ITEM,
		NEED_LEVEL = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_ITEM_NEED_LEVEL,
		CASINO_MEDAL_NUM = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_CASINOMEDAL_NAME,
		CASINO_MEDAL_NUM_FORMAT = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_MATERIAL_CASINOMEDAL,
	}
}
