namespace Briletro
{
    /// <summary>
    /// マップ定数
    /// </summary>
    public static class MapConstant
    {
        /// <summary>STGｴﾘｱ2</summary>
        public const int MAP_ETC2 = 15;

        /// <summary>STGｴﾘｱ1</summary>
        public const int MAP_ETC1 = 19;

        /// <summary>闘技場</summary>
        public const int MAP_PVP = 63;

        /// <summary>ハウジング</summary>
        public const int MAP_HOUSING = 64;

        /// <summary>大舞踏会:ロビー</summary>
        public const int MAP_GROUPBATTLE_LOBBY = 80;

        /// <summary>大舞踏会:ゲームエリア</summary>
        public const int MAP_GROUPBATTLE_FIELD = 81;

        /// <summary>石切り場</summary>
        public const int MAP_3 = 101;

        /// <summary>稲刈り場</summary>
        public const int MAP_13 = 102;

        /// <summary>シュタンケン猿山</summary>
        public const int MAP_16 = 103;

        /// <summary>倉庫</summary>
        public const int MAP_A1 = 104;

        /// <summary>転送室</summary>
        public const int MAP_A9 = 107;

        /// <summary>レリムの間</summary>
        public const int MAP_A1_Z7 = 121;
    }
}
