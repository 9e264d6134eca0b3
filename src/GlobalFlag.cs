namespace Briletro
{
    /// <summary>
    /// グローバルフラグ
    /// </summary>
    public static class GlobalFlag
    {
        /// <summary>
        /// プレゼント機能の解放
        /// </summary>
        public const int PresentMenuEnabled = 0;

        /// <summary>
        /// スキルデッキ機能の解放
        /// </summary>
        public const int SkillDeckMenuEnabled = 1;

        /// <summary>
        /// マルチプレー可能を解放
        /// </summary>
        public const int SoloOrMultiMenuEnabled = 2;

        /// <summary>
        /// パートナー機能の解放
        /// </summary>
        public const int PartnerMenuEnabled = 3;

        /// <summary>
        /// クエスト受領機能の解放
        /// </summary>
        public const int QuestMenuEnabled = 4;

        /// <summary>
        /// アイテム合成機能の解放
        /// </summary>
        public const int ItemSynthesisMenuEnabled = 5;

        /// <summary>
        /// 装備機能の解放
        /// </summary>
        public const int EquipMenuEnabled = 6;

        /// <summary>
        /// マップ機能の解放
        /// </summary>
        public const int WorldMapMenuEnabled = 7;

        /// <summary>
        /// コンフィグ機能の解放
        /// </summary>
        public const int ConfigMenuEnabled = 8;
		
        /// <summary>
        /// アバター機能の解放
        /// </summary>
        public const int AvatarMenuEnabled = 9;
		
        /// <summary>
        /// サブ装備機能の解放
        /// </summary>
        public const int SubEquipMenuEnabled = 10;

        /// <summary>
        /// フレンドチュートリアルの開放
        /// </summary>
        public const int FriendTutorialClearEnabled = 11;

        /// <summary>
        /// エリアボスのフィールド進入フラグ
        /// </summary>
        public const int AreaBossEnterField = 43;

        /// <summary>
        /// ダンジョン報酬のリセットフラグ
        /// </summary>
        public const int DungeonRewardReset = 44;
    };
}
