/*
 * Message numbers for the slot menu, grouped by hundreds for each screen: the core list and
 * filters use 1 to 8, slot expansion 101 to 108, core setting 201 to 209 and core level-up 301 to
 * 311. Numbers inside a block are consecutive, so a new message should take the next free number
 * in its own block.
 */
namespace Briletro
{
    /// <summary>
    /// @breif スロットメニューのメッセージ番号
    /// </summary>
    public static class EquipSlotMenuMsgNo
    {
        /// <summary>
        /// The base block holds the back button, the core list title, the empty-list text and the
        /// five color filter labels.
        /// </summary>
        public const int EQUIP_SLOT_MENU_MSG_BACK = 1;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LIST_TITLE = 2;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LIST_EMPTY = 3;
        /// <summary>
        /// Red to white here keeps the order of the slot filter enums' Red = 1 to White = 5, each
        /// number three higher: Red 1 gives 4 and White 5 gives 8.
        /// </summary>
        public const int EQUIP_SLOT_MENU_MSG_FILTER_SLOT_TYPE_RED = 4;
        public const int EQUIP_SLOT_MENU_MSG_FILTER_SLOT_TYPE_BLUE = 5;
        public const int EQUIP_SLOT_MENU_MSG_FILTER_SLOT_TYPE_YELLOW = 6;
        public const int EQUIP_SLOT_MENU_MSG_FILTER_SLOT_TYPE_GREEN = 7;
        public const int EQUIP_SLOT_MENU_MSG_FILTER_SLOT_TYPE_WHITE = 8;

        /// <summary>
        /// Slot expansion messages, including the select and deselect labels, the tool list and the
        /// alert shown when money runs short.
        /// </summary>
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_TOOL_SELECT = 101;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_TOOL_DESELECT = 102;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_START = 103;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_ALERT_TITLE = 104;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_TOOL_LIST_TITLE = 105;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_TOOL_LIST_EMPTY = 106;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_TOOL_NOT_ENOUGH_MONEY_ALERT_TITLE = 107;
        public const int EQUIP_SLOT_MENU_MSG_SLOT_EXPAND_TOOL_NOT_ENOUGH_MONEY_ALERT_CONTENT = 108;

        /// <summary>
        /// Messages for setting a core: the change and open states and the labels for each kind of
        /// passive.
        /// </summary>
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_CHANGE = 201;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_OPNED = 202;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_NO_OPEN = 203;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_NO_PASSIVE = 204;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_EQUIP_PASSIVE = 205;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_SLOT_PASSIVE = 206;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_FIXED_PASSIVE = 207;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_EQUIP_SLOT_LIST_TITLE = 208;
        public const int EQUIP_SLOT_MENU_MSG_SET_CORE_EQUIP_SLOT_LIST_EMPTY = 209;

        /// <summary>
        /// Core level-up messages: select and deselect, then alert titles and contents in pairs for
        /// missing money, missing cores and failure, ending with the one-more and success texts.
        /// </summary>
        public const int EQUIP_SLOT_MENU_MSG_CORE_SELECT = 301;
        public const int EQUIP_SLOT_MENU_MSG_CORE_DESELECT = 302;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_ALERT_TITLE = 303;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_NOT_ENOUGH_MONEY_ALERT_TITLE = 304;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_NOT_ENOUGH_MONEY_ALERT_CONTENT = 305;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_NOT_ENOUGH_CORE_ALERT_TITLE = 306;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_NOT_ENOUGH_CORE_ALERT_CONTENT = 307;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_FAILED_ALERT_TITLE = 308;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_FAILED_ALERT_CONTENT = 309;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_ONE_MORE = 310;
        public const int EQUIP_SLOT_MENU_MSG_CORE_LEVEL_UP_SUCCESS_ALERT_TITLE = 311;
    }
}
