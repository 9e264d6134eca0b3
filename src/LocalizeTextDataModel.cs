// Message numbers the NPC shop uses, grouped by message table (npc_shop_menu, field, common).
namespace Briletro
{
	public static class LocalizeTextDataModel
	{
		// Nothing in src fixes these numbers: numbered from 16 (after the 12 and 15 the shop list
		// uses) in the order NpcShopMain first uses them.
		public static class NpcShopMenu
		{
			public const int ConfirmTradeTitle = 16;
			public const int RewardFailMsg = 17;
			public const int RewardSuccessMsg = 18;
			public const int NumberInputTitle = 19;
			public const int NumberInputMessage = 20;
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
