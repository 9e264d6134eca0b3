namespace Briletro
{
    /// <summary>
    /// RectTransformのpivotとanchorを横、縦にそれぞれ固定する列挙系。
    /// </summary>
    public enum RectTransformAnchor
    {
        /// <summary>
        /// 水平軸の左に固定する定数。
        /// </summary>
        Left   = 1 << 1,
        /// <summary>
        /// 水平軸の中央に固定する定数。
        /// </summary>
        Center = 0,
        /// <summary>
        /// 水平軸の右に固定する定数。
        /// </summary>
        Right  = 1 << 2,

        /// <summary>
        /// 垂直軸の上に固定する定数。
        /// </summary>
        Top    = 1 << 3,
        /// <summary>
        /// 垂直軸の中央に固定する定数。
        /// </summary>
        Middle = 0,
        /// <summary>
        /// 垂直軸の下に固定する定数。
        /// </summary>
        Bottom = 1 << 4,

        /// <summary>
        /// 親Transformに対して横自動伸長する定数。
        /// </summary>
        StretchWidth = 1<<5,

        /// <summary>
        /// 親Transformに対して縦自動伸長させる定数.
        /// </summary>
        StretchHeight = 1 << 6,
    }
}
