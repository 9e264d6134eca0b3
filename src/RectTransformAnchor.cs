/*
 * Bit flags for anchoring a RectTransform on each axis, plus options for stretching with the
 * parent. Center and Middle are 0, so centering on an axis means leaving that axis's bits clear.
 * Combined positions come from OR-ing one horizontal value with one vertical value. Many names are
 * aliases of the same value, so converting a value to a string may give any of its names, and a
 * flag test against a zero-valued name is always true.
 */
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

        // 縦横の組み合わせ（呼び出し側の呼び名ごと）
        TopLeft = Top | Left, TopCenter = Top, TopRight = Top | Right,
        /// <summary>
        /// The middle row needs no vertical bit, because Middle is 0, so MiddleLeft is just Left
        /// (2) and MiddleCenter is 0.
        /// </summary>
        MiddleLeft = Left, MiddleCenter = 0, MiddleRight = Right,
        /// <summary>
        /// For example, BottomRight is Bottom | Right, which is 16 | 4 = 20.
        /// </summary>
        BottomLeft = Bottom | Left, BottomCenter = Bottom, BottomRight = Bottom | Right,
        /// <summary>
        /// The Upper names repeat the Top names and have the same values; for example, UpperLeft is
        /// 8 | 2 = 10.
        /// </summary>
        UpperLeft = TopLeft, UpperCenter = TopCenter, UpperRight = TopRight, Upper = Top,
        LowerLeft = BottomLeft, LowerRight = BottomRight,
        /// <summary>
        /// The names that start with the horizontal side, such as LeftTop and LT, reuse the
        /// top-first combinations and add no new values.
        /// </summary>
        LeftTop = TopLeft, LeftUp = TopLeft, LT = TopLeft, LeftMiddle = MiddleLeft, LeftCenter = MiddleLeft,
        LeftBottom = BottomLeft, LeftDown = BottomLeft,
        RightTop = TopRight, RightMiddle = MiddleRight, RightCenter = MiddleRight, RightBottom = BottomRight, RightDown = BottomRight,
        /// <summary>
        /// CenterCenter and CenterMiddle are both 0, and CenterBottom matches BottomCenter (16).
        /// </summary>
        CenterLeft = MiddleLeft, CenterRight = MiddleRight, CenterCenter = 0, CenterMiddle = 0, CenterBottom = BottomCenter,
        /// <summary>
        /// MIDDLE_CENTER, Middle_Center and Zero are further names for 0, so they cannot be told
        /// apart from Center or Middle.
        /// </summary>
        MIDDLE_CENTER = 0, Middle_Center = 0, Middle_Left = MiddleLeft, Middle_Right = MiddleRight, Zero = 0,
        /// <summary>
        /// TopStretch is Top | StretchWidth, which is 8 | 32 = 40, so it pins the top edge and
        /// stretches across the width.
        /// </summary>
        TopStretch = Top | StretchWidth, TopLeftstretch = TopStretch, BottomStretch = Bottom | StretchWidth,
        /// <summary>
        /// Full sets both stretch bits for 32 | 64 = 96, with no position bits, and the last three
        /// names on this line are aliases for it.
        /// </summary>
        Full = StretchWidth | StretchHeight, StretchAll = Full, StretchStretch = Full, ProportionallyResize = Full,
    }
}
