namespace Briletro
{
    /// <summary>
    /// ease種別
    /// </summary>
    public enum EaseType
    {
        /// <summary>
        /// Each ease type has an in, out and in-out variant in that order, three values per family.
        /// </summary>
        Linear = 0,         //!< Linear is Linear

        QuadEaseIn = 1,     //!< t^2
        /// <summary>
        /// Out is In mirrored: flip t to one minus t, apply In, then flip the result.
        /// </summary>
        QuadEaseOut = 2,    //!< flip(flip(t)^2)
        /// <summary>
        /// In-out uses the In curve for the first half and the Out curve for the second.
        /// </summary>
        QuadEaseInOut = 3,  //!< both

        CubicEaseIn = 4,    //!< t^3
        CubicEaseOut = 5,   //!< flip(flip(t)^3)
        CubicEaseInOut = 6, //!< both

        QuartEaseIn = 7,    //!< t^4
        QuartEaseOut = 8,   //!< flip(flip(t)^4)
        QuartEaseInOut = 9, //!< both

        QuintEaseIn = 10,   //!< t^5
        QuintEaseOut = 11,  //!< flip(flip(t)^5)
        QuintEaseInOut = 12,//!< both

        SineEaseIn = 13,
        SineEaseOut = 14,
        SineEaseInOut = 15, //!< both

        ExpoEaseIn = 16,
        ExpoEaseOut = 17,
        ExpoEaseInOut = 18, //!< both

        CircEaseIn = 19,
        CircEaseOut = 20,
        CircEaseInOut = 21, //!< both

        ElasticEaseIn = 22,
        ElasticEaseOut = 23,
        ElasticEaseInOut = 24,//!< both

        BackEaseIn = 25,
        BackEaseOut = 26,
        BackEaseInOut = 27, //!< both

        BounceEaseIn = 28,
        BounceEaseOut = 29,
        BounceEaseInOut = 30,//!< both
    }

    /// <summary>
    /// イージング関数
    /// </summary>
    public delegate float EasingFunction(float t);
}
