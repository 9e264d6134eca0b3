// Message numbers the NPC shop uses, grouped by message table (npc_shop_menu, field, common).
namespace Briletro
{
	public static class LocalizeTextDataModel
	{
		// Nothing in src fixes these numbers: numbered from 16 (after the 12 and 15 the shop list
		// uses) in the order NpcShopMain first uses them.
		public static class NpcShopMenu
		{
			public const int ConfirmTradeTitle = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_TITLE_CHANGE;
			public const int RewardFailMsg = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_INFO_FAILED;
			public const int RewardSuccessMsg = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_INFO_SUCCESS;
			public const int NumberInputTitle = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_INPUT_NUMBER_TITLE;
			public const int NumberInputMessage = NpcShopMenuMsgNo.NPC_SHOP_MENU_MSG_INPUT_NUMBER_CONTENT;
		}

		public static class Field
		{
			public const int Process_1100 = 1100;
		}

		public static class Common
		{
			public const int Ok = CommonMsgNo.COMMON_MSG_ALERT_OK;
			public const int Cancel = CommonMsgNo.COMMON_MSG_ALERT_CANCEL;
			public const int Decide = CommonMsgNo.COMMON_MSG_INPUT_NUMBER_DECISION;
		}
	}
}
