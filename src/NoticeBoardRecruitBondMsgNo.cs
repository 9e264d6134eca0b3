/*
 * Integer message ids for the bond recruitment notice board. Screen labels and dialog texts use 1
 * to 38, and error texts use 1000 to 1008. Because they are const, each caller compiles the value
 * in, so changing a number means rebuilding every user. The lower ids are unique but not
 * contiguous, so they cannot be walked with a simple loop and each one has to be referenced by
 * name.
 */
namespace Briletro {
    public static class NoticeBoardRecruitBondMsgNo {
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_TITLE                             = 1;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_RECRUIT_START                     = 2;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_RECRUIT_HELP                      = 3;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_RECRUIT_END                       = 4;
        /// <summary>
        /// Ids 5 and 6 are skipped here, and later 9, 14 and 23 are skipped too.
        /// </summary>
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_CHANGE_BUTTON_NAME                = 7;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_BUTTON_NAME                 = 8;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_SORT_CATEGORY_NEW                 = 10;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_SORT_CATEGORY_OLD                 = 11;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_INPUT_RECRUIT_TEXT_WINDOW_TITLE   = 12;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_INPUT_RECRUIT_TEXT_WINDOW_DESC    = 13;
        /// <summary>
        /// From here on, dialog text comes as a TITLE id followed by its MSG id one higher, e.g.
        /// EXTENSION_BOND_AFF is 15/16 and END_ERROR is 33/34.
        /// </summary>
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_EXTENSION_BOND_AFF_TITLE          = 15;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_EXTENSION_BOND_AFF_MSG            = 16;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_INPUT_APPLY_COMMENT_TITLE         = 17;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_INPUT_APPLY_COMMENT_MSG           = 18;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_FINISH_TITLE                = 19;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_FINISH_MSG                  = 20;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_ERROR_TITLE                 = 21;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_ERROR_MSG                   = 22;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_CONFIRM_TITLE               = 24;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_CONFIRM_MSG                 = 25;
        /// <summary>
        /// The apply confirm dialog has two body texts after title 24: the normal one (25) and this
        /// no-comment variant (26).
        /// </summary>
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_CONFIRM_MSG_NO_COMMENT      = 26;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_COMMENT_CONFIRM_TITLE       = 27;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_COMMENT_CONFIRM_MSG         = 28;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_END_CONFIRM_TITLE                 = 29;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_END_CONFIRM_MSG                   = 30;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_END_FINISH_TITLE                  = 31;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_END_FINISH_MSG                    = 32;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_END_ERROR_TITLE                   = 33;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_END_ERROR_MSG                     = 34;
        /// <summary>
        /// LOOK, UPDATE and the two PLEASE_INPUT prompts are single ids with no title partner.
        /// </summary>
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_LOOK                              = 35;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_UPDATE                            = 36;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_PLEASE_INPUT_MESSAGE              = 37;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_PLEASE_INPUT_COMMENT              = 38;
        /// <summary>
        /// Error ids form a separate block that starts at 1000 and runs without gaps to 1008, so
        /// none of them can collide with the 1 to 38 range.
        /// </summary>
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_NOT_AFFILIATION             = 1000;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_NOT_AVARIABLE               = 1001;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_ALREADY_RECRUITED           = 1002;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_UPPER_LIMIT_OF_MEMBERS      = 1003;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_NO_RIGHT                    = 1004;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_NOT_RECRUITED               = 1005;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_ALREADY_BELONG              = 1006;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_UPPER_LIMIT_OF_BONDS        = 1007;
        public const int NOTICE_BOARD_RECRUIT_BOND_MSG_ERROR_ALREADY_RESULT              = 1008;
    }
}
