/*
 * Integer message ids for the partner build-up menu, numbered 1 to 21 with no gaps or duplicates.
 * Because they are const, each caller compiles the value in, so renumbering needs a full rebuild.
 */
namespace Briletro {
    public static class PartnerBuildupMenuMsgNo {
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_BUILD = 1;
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_LIMITBREAK = 2;
        /// <summary>
        /// Reset has two button titles: this one (3) and BUTTON_TITLE_RESET_2 (20).
        /// </summary>
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET = 3;
        public const int PARTNER_BUILDUP_MENU_MSG_FAILURE_BUILDUP = 4;
        /// <summary>
        /// Reset confirmation uses 5 here plus a second FINAL text at 19; reset success and failure
        /// use 14 and 11.
        /// </summary>
        public const int PARTNER_BUILDUP_MENU_MSG_RESET_CONFIRM = 5;
        public const int PARTNER_BUILDUP_MENU_MSG_INFO_LIMITBREAK = 6;
        public const int PARTNER_BUILDUP_MENU_MSG_NOT_SELECT_ITEM = 7;
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_LIMITBREAK = 8;
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_MAX_LIMITBREAK = 9;
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_NOT_ENOUGH_LIMITBREAK = 10;
        public const int PARTNER_BUILDUP_MENU_MSG_FAILURE_RESET = 11;
        public const int PARTNER_BUILDUP_MENU_MSG_TITLE_SELECT_ITEM = 12;
        public const int PARTNER_BUILDUP_MENU_MSG_LIMITBREAK_TITLE_SELECT_ITEM = 13;
        public const int PARTNER_BUILDUP_MENU_MSG_RESET_SUCCESS = 14;
        public const int PARTNER_BUILDUP_MENU_MSG_FULL = 15;
        public const int PARTNER_BUILDUP_MENU_MSG_COUNT = 16;
        /// <summary>
        /// LIMITBREAK_COUNT (17) is a separate id from the plain COUNT (16).
        /// </summary>
        public const int PARTNER_BUILDUP_MENU_MSG_LIMITBREAK_COUNT = 17;
        public const int PARTNER_BUILDUP_MENU_MSG_USE_ITEM = 18;
        public const int PARTNER_BUILDUP_MENU_MSG_RESET_CONFIRM_FINAL = 19;
        public const int PARTNER_BUILDUP_MENU_MSG_BUTTON_TITLE_RESET_2 = 20;
        public const int PARTNER_BUILDUP_MENU_MSG_ITEM_LIST_EMPTY = 21;
    }
}
