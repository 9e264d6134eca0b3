/*
 * Integer message ids for the NPC shop menu, numbered 1 to 28 with no gaps or duplicates. Because
 * they are const, each caller compiles the value in, and the next new id would be 29.
 */
namespace Briletro {
    public static class NpcShopMenuMsgNo {
        public const int NPC_SHOP_MENU_MSG_TITLE_CHANGE = 1;
        public const int NPC_SHOP_MENU_MSG_ALERT_CANT_GET_TRADE = 2;
        public const int NPC_SHOP_MENU_MSG_INFO_SUCCESS = 3;
        public const int NPC_SHOP_MENU_MSG_INFO_FAILED = 4;
        public const int NPC_SHOP_MENU_MSG_NO_LIMIT = 5;
        public const int NPC_SHOP_MENU_MSG_DAY_LIMIT = 6;
        public const int NPC_SHOP_MENU_MSG_HOUR_LIMIT = 7;
        public const int NPC_SHOP_MENU_MSG_MINUTE_LIMIT = 8;
        /// <summary>
        /// CHANGE_TITLE (9) is a separate id from TITLE_CHANGE (1), despite the similar name.
        /// </summary>
        public const int NPC_SHOP_MENU_MSG_CHANGE_TITLE = 9;
        public const int NPC_SHOP_MENU_MSG_CHANGE_UNLIMITED = 10;
        public const int NPC_SHOP_MENU_MSG_CHANGE_REMAIN = 11;
        public const int NPC_SHOP_MENU_MSG_EMPTY_CHANGE_ITEM = 12;
        public const int NPC_SHOP_MENU_MSG_CLOSE = 13;
        public const int NPC_SHOP_MENU_MSG_BUTTON_CHANGE = 14;
        public const int NPC_SHOP_MENU_MSG_TITLE_CHANGE_ITEM = 15;
        public const int NPC_SHOP_MENU_MSG_INPUT_NUMBER_TITLE = 16;
        public const int NPC_SHOP_MENU_MSG_INPUT_NUMBER_CONTENT = 17;
        /// <summary>
        /// Period titles run hour, day, week, month as 18 to 21.
        /// </summary>
        public const int NPC_SHOP_MENU_MSG_CHANGE_HOUR_TITLE = 18;
        public const int NPC_SHOP_MENU_MSG_CHANGE_DAY_TITLE = 19;
        public const int NPC_SHOP_MENU_MSG_CHANGE_WEEK_TITLE = 20;
        public const int NPC_SHOP_MENU_MSG_CHANGE_MONTH_TITLE = 21;
        public const int NPC_SHOP_MENU_MSG_MATERIAL_LIST_EMPTY = 22;
        /// <summary>
        /// Zell and casino medal each have a NAME id followed by a plain id one higher (23/24 and
        /// 27/28). The item entry instead has 25 plus a separate NEED_LEVEL id, 26.
        /// </summary>
        public const int NPC_SHOP_MENU_MSG_MATERIAL_ZELL_NAME = 23;
        public const int NPC_SHOP_MENU_MSG_MATERIAL_ZELL = 24;
        public const int NPC_SHOP_MENU_MSG_MATERIAL_ITEM = 25;
        public const int NPC_SHOP_MENU_MSG_MATERIAL_ITEM_NEED_LEVEL = 26;
        public const int NPC_SHOP_MENU_MSG_MATERIAL_CASINOMEDAL_NAME = 27;
        public const int NPC_SHOP_MENU_MSG_MATERIAL_CASINOMEDAL = 28;
    }
}
