namespace Briletro
{
    /// <summary>
    /// 装備の装備スロットのインデックス
    /// </summary>
    public enum EquipsIndex
    {
        /// <summary>
        /// Minus one marks no slot; valid slot indexes run from zero to seven.
        /// </summary>
        None = -1,          //!< 無し
        MainWeapon = 0,     //!< メイン武器
        SubWeapon = 1,      //!< サブ武器
        Head = 2,           //!< 頭
        Top = 3,            //!< 胴
        Bottom = 4,         //!< 下
        Accessory1 = 5,     //!< アクセサリー1
        Accessory2 = 6,     //!< アクセサリー2
        Accessory3 = 7,     //!< アクセサリー3

        /// <summary>
        /// Max and AvatarMax both equal eight, so every slot is included in avatar changes.
        /// </summary>
        Max = 8,            //!< 最大
        AvatarMax = 8,      //!< 着せ替え対象となる装備の数
    }
}
