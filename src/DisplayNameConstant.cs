namespace Briletro
{
    /// <summary>
    /// 表示名に関する定数定義
    /// </summary>
    public static class DisplayNameConstant
    {
        /// <summary>
        /// MZ12制度で追加された座標値(名称修正可能キャラクター総称)
        /// </summary>
        public const int DISPLAY_NAME_MZ12 = 131;

        /// <summary>
        /// MZ12制度で追加された座標値(モブ複数)
        /// </summary>
        public const int DISPLAY_NAME_MB48 = 150;
    }
}
