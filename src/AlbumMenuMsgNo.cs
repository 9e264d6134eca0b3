/*
 * Message numbers for the album menu, grouped by range: 1xx menu entries, 2xx list titles, 3xx
 * empty-list texts, 11xx list buttons, 12xx item titles, 21xx sort labels, and 30xx and 31xx talk
 * lines. Within the 1xx to 3xx groups the last two digits name the category: 01 main quest, 02 sub
 * quest, 03 event, 04 scene list, 06 job quest.
 */
namespace Briletro {
	public static class AlbumMenuMsgNo {
		public const int ALBUM_MENU_MSG_ROOT_TITLE = 1;
		public const int ALBUM_MENU_MSG_MENU_MAIN_QUEST = 101;
		public const int ALBUM_MENU_MSG_MENU_SUB_QUEST = 102;
		public const int ALBUM_MENU_MSG_MENU_EVENT = 103;
		public const int ALBUM_MENU_MSG_MENU_SCENE_LIST = 104;
		/// <summary>
		/// Unlike the title and empty-list groups, the menu group has an 05 entry, the map.
		/// </summary>
		public const int ALBUM_MENU_MSG_MENU_MAP = 105;
		public const int ALBUM_MENU_MSG_MENU_JOB_QUEST = 106;
		public const int ALBUM_MENU_MSG_LIST_TITLE_MAIN_QUEST = 201;
		public const int ALBUM_MENU_MSG_LIST_TITLE_SUB_QUEST = 202;
		public const int ALBUM_MENU_MSG_LIST_TITLE_EVENT = 203;
		public const int ALBUM_MENU_MSG_LIST_TITLE_SCENE_LIST = 204;
        public const int ALBUM_MENU_MSG_LIST_TITLE_JOB_QUEST = 206;
		public const int ALBUM_MENU_MSG_LIST_EMPTY_MAIN_QUEST = 301;
		public const int ALBUM_MENU_MSG_LIST_EMPTY_SUB_QUEST = 302;
		public const int ALBUM_MENU_MSG_LIST_EMPTY_EVENT = 303;
		public const int ALBUM_MENU_MSG_LIST_EMPTY_SCENE_LIST = 304;
        public const int ALBUM_MENU_MSG_LIST_EMPTY_JOB_QUEST = 306;
		public const int ALBUM_MENU_MSG_LIST_BUTTON_SELECT = 1101;
		public const int ALBUM_MENU_MSG_LIST_BUTTON_PLAY = 1102;
		public const int ALBUM_MENU_MSG_LIST_ITEM_TITLE_ALBUM = 1201;
		public const int ALBUM_MENU_MSG_LIST_ITEM_TITLE_SCENE = 1202;
		public const int ALBUM_MENU_MSG_LIST_SORT_ASC = 2101;
		public const int ALBUM_MENU_MSG_LIST_SORT_DESC = 2102;
		/// <summary>
		/// Male talk lines use 300x, and each matching female line is 100 higher, at 310x.
		/// </summary>
		public const int ALBUM_MENU_MSG_TALK_ABOUT_ALBUM_MALE = 3001;
		public const int ALBUM_MENU_MSG_TALK_ABOUT_SCENE_MALE = 3002;
		public const int ALBUM_MENU_MSG_TALK_EMPTY_ALBUM_MALE = 3003;
		public const int ALBUM_MENU_MSG_TALK_EMPTY_SCENE_MALE = 3004;
		public const int ALBUM_MENU_MSG_TALK_ABOUT_ALBUM_FEMALE = 3101;
		public const int ALBUM_MENU_MSG_TALK_ABOUT_SCENE_FEMALE = 3102;
		public const int ALBUM_MENU_MSG_TALK_EMPTY_ALBUM_FEMALE = 3103;
		public const int ALBUM_MENU_MSG_TALK_EMPTY_SCENE_FEMALE = 3104;
	}
}
