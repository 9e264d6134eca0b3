namespace Briletro
{
    /// <summary>
    /// モデルボーンID
    /// </summary>
    public enum ModelBoneId : int
    {
        /// <summary>腰</summary>
        Hips = 0,
        /// <summary>左足</summary>
        LeftFoot = 1,
        /// <summary>右足</summary>
        RightFoot = 2,
        /// <summary>胸</summary>
        Spine1 = 3,
        /// <summary>左前腕</summary>
        LeftForeArm = 4,
        /// <summary>右前腕</summary>
        RightForeArm = 5,
        /// <summary>頭</summary>
        Head = 6,
        /// <summary>武器(メイン)</summary>
        MainWeapon = 7,
        /// <summary>武器(サブ)</summary>
        SubWeapon = 8,
        /// <summary>武器ボーンの先頭 (MainWeapon と同じ。Sword0 + 1 が SubWeapon)</summary>
        Sword0 = MainWeapon,
        /// <summary>最大</summary>
        Max = 9, // ※定義追加の目安
    }
}
