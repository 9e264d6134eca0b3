namespace Briletro
{

    /// <summary>
    /// ブラックスミスでのトーク用メッセージのNo
    /// </summary>
    public static class BlackSmithMsgNo
    {
        /// <summary> 強化用タイトル </summary>
        public const int TITLE_BUILD = 1;
        /// <summary> 限界突破用タイトル </summary>
        public const int TITLE_LIMIT = 2;
        /// <summary> 強化への素材選択失敗 </summary>
        public const int FAILED_BUILD = 3;
        /// <summary> 限界突破への素材選択失敗 </summary>
        public const int FAILED_LIMIT = 4;
        /// <summary> 強化への確認メッセージ </summary>
        public const int ALERT_MATERIAL_ENAHNCED = 5;
        /// <summary> 素材選択 </summary>
        public const int BUILD_MATERIAL = 6;
        /// <summary> 強化素材一覧 </summary>
        public const int BASE_EQUIOPLIST = 7;
        /// <summary> 強化対象装備品 </summary>
        public const int MATERIAL_LIST = 8;
        /// <summary> 戻る </summary>
        public const int BACK = 9;
        /// <summary> 選択 </summary>
        public const int SELECT = 10;
        /// <summary> 選択解除 </summary>
        public const int DESELCT = 11;
        /// <summary> ナンバー上限 </summary>
        public const int ADD_NUM = 12;
        /// <summary> 強化レベル </summary>
        public const int LV = 13;
        /// <summary> 限界突破レベル </summary>
        public const int LV_LIMIT = 14;
        /// <summary> [HP] </summary>
        public const int HP = 15;
        /// <summary> [ATK] </summary>
        public const int ATK = 16;
        /// <summary> [DEF] </summary>
        public const int DEF = 17;
        /// <summary> 消費ゼル </summary>
        public const int COST_ZELL = 18;
        /// <summary> タイトルメニュー </summary>
        public const int TITLE_MENU = 19;
        /// <summary> 限界突破開始 </summary>
        public const int TITLE_LIMIT2 = 20;
        /// <summary> ゼル不足 </summary>
        public const int ALERT_LACK_ZELL = 21;
        /// <summary> 素材不足 </summary>
        public const int ALERT_NOMATERIAL = 22;
        /// <summary> 限界突破への確認メッセージ </summary>
        public const int ALERT_LIMIT = 23;
        /// <summary> ソート用トークメッセージNo </summary>
        public const int TALK1 = 24;
        /// <summary> [/] </summary>
        public const int SLASH = 25;
        /// <summary> ソート：限界突破レベル昇順 </summary>
        public const int SORT_LIMIT_UP = 26;
        /// <summary> ソート：限界突破レベル降順 </summary>
        public const int SORT_LIMIT_DOWN = 27;
        /// <summary> ソート：強化レベル昇順 </summary>
        public const int SORT_LEVEL_UP = 28;
        /// <summary> ソート：強化レベル降順 </summary>
        public const int SORT_LEVEL_DOWN = 29;
        /// <summary> ソート：合計値昇順 </summary>
        public const int SORT_TOTAL_UP = 30;
        /// <summary> ソート：合計値降順 </summary>
        public const int SORT_TOTAL_DOWN = 31;
        /// <summary> 魔法攻撃力 </summary>
        public const int MAGIC_ATK = 32;
        /// <summary> 魔法防御力 </summary>
        public const int MAGIC_DEF = 33;
        /// <summary> データ空メッセージ </summary>
        public const int DATA_EMPTY_MSG = 34;
        /// <summary> 装備スロット拡張メニュー </summary>
        public const int TITLE_EQUIP_SLOT_EXPAND = 35;
        /// <summary> コアをセット </summary>
        public const int TITLE_EQUIP_SLOT_SET_CORE = 36;
        /// <summary> コアのレベルを上げる </summary>
        public const int TITLE_EQUIP_SLOT_CORE_LEVEL_UP = 37;
        /// <summary> 装備スロットを決めたところ </summary>
        public const int TITLE_EQUIP_SLOT_EXPAND_2 = 38;
        /// <summary> 装備コアのレベルアップトーク </summary>
        public const int TALK_EQUIP_SLOT_CORE_LEVELUP = 39;
        /// <summary> 素材一覧が空のメッセージ </summary>
        public const int BLACKSMITH_MENU_MSG_MATERIAL_LIST_EMPTY = 40;
        /// <summary> 素材選択メッセージ - ゼル名 </summary>
        public const int BLACKSMITH_MENU_MSG_MATERIAL_ZELL_NAME = 41;
        /// <summary> 素材選択メッセージ - ゼル </summary>
        public const int BLACKSMITH_MENU_MSG_MATERIAL_ZELL = 42;
        /// <summary> 素材選択メッセージ - アイテム </summary>
        public const int BLACKSMITH_MENU_MSG_MATERIAL_ITEM = 43;
        /// <summary> 素材選択メッセージ - 限界突破素材が必要な装備 </summary>
        public const int BLACKSMITH_MENU_MSG_MATERIAL_ITEM_NEED_LEVEL = 44;
        /// <summary> メニュー：装備覚醒メニュー</summary>
        public const int BLACKSMITH_MENU_MSG_TITLE_EQUIP_AWAKEN = 301;
        /// <summary> 装備覚醒説明メッセージ </summary>
        public const int BLACKSMITH_MENU_MSG_INFO_TITLE_EQUIP_AWAKEN = 302;
        /// <summary> 装備覚醒一覧 </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_LIST = 303;
        /// <summary> 確認：覚醒実行確認 </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_CONFIRM_TITLE = 304;
        /// <summary> アラート：覚醒失敗（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_FAILURE_ALERT_TITLE = 305;
        /// <summary> アラート：覚醒失敗（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_FAILURE_ALERT_CONTENT = 306;
        /// <summary> アラート：対象がない（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_TARGET_ITEM_ALERT_TITLE = 307;
        /// <summary> アラート：対象がない（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_TARGET_ITEM_ALERT_CONTENT = 308;
        /// <summary> アラート：条件一致表示（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_MATCH_ALERT_TITLE = 309;
        /// <summary> アラート：条件一致不可（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_MATCH_ALERT_CONTENT = 310;
        /// <summary> アラート：消費ゼル不足（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_COST_ALERT_TITLE = 311;
        /// <summary> アラート：消費ゼル不足（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_HAVE_COST_ALERT_CONTENT = 312;
        /// <summary> アラート：覚醒対象不足（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_FOUND_AWAKEN_ALERT_TITLE = 313;
        /// <summary> アラート：覚醒対象不足（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_FOUND_AWAKEN_ALERT_CONTENT = 314;
        /// <summary> アラート：覚醒装備レベル不足（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LEVEL_ALERT_TITLE = 315;
        /// <summary> アラート：覚醒装備レベル不足（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LEVEL_ALERT_CONTENT = 316;
        /// <summary> アラート：覚醒装備限界突破不足（タイトル） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LIMIT_BREAK_ALERT_TITLE = 317;
        /// <summary> アラート：覚醒装備限界突破不足（メッセージ） </summary>
        public const int BLACKSMITH_MENU_MSG_AWAKEN_NOT_ENOUGH_LIMIT_BREAK_ALERT_CONTENT = 318;
    }
}
