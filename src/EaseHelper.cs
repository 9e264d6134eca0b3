/*
 * Maps a progress t from 0 to 1 to an eased value, with GetEasingFunction looking a curve up by
 * EaseType. Each family defines only its In curve; Out and InOut are built from it by the two
 * private helpers, and BounceEaseIn is itself built from BounceEaseOut.
 */
using System;

namespace Briletro
{
    /// <summary>
    /// イージング関数 (t は 0～1)。Out は In を反転したもの、InOut は前半 In・後半 Out
    /// </summary>
    public static class EaseHelper
    {
        /// <summary>
        /// Lookup is by the integer value of EaseType, so this order must match the enum; a value
        /// past the end throws IndexOutOfRangeException.
        /// </summary>
        private static readonly EasingFunction[] _functions = new EasingFunction[] {
            Linear,
            QuadEaseIn, QuadEaseOut, QuadEaseInOut,
            CubicEaseIn, CubicEaseOut, CubicEaseInOut,
            QuartEaseIn, QuartEaseOut, QuartEaseInOut,
            QuintEaseIn, QuintEaseOut, QuintEaseInOut,
            SineEaseIn, SineEaseOut, SineEaseInOut,
            ExpoEaseIn, ExpoEaseOut, ExpoEaseInOut,
            CircEaseIn, CircEaseOut, CircEaseInOut,
            ElasticEaseIn, ElasticEaseOut, ElasticEaseInOut,
            BackEaseIn, BackEaseOut, BackEaseInOut,
            BounceEaseIn, BounceEaseOut, BounceEaseInOut,
        };

        public static EasingFunction GetEasingFunction(EaseType type)
        {
            return _functions[(int)type];
        }

        public static float Linear(float t) { return t; }

        public static float QuadEaseIn(float t) { return t * t; }
        public static float QuadEaseOut(float t) { return Out(QuadEaseIn, t); }
        public static float QuadEaseInOut(float t) { return InOut(QuadEaseIn, t); }

        public static float CubicEaseIn(float t) { return t * t * t; }
        public static float CubicEaseOut(float t) { return Out(CubicEaseIn, t); }
        public static float CubicEaseInOut(float t) { return InOut(CubicEaseIn, t); }

        public static float QuartEaseIn(float t) { return t * t * t * t; }
        public static float QuartEaseOut(float t) { return Out(QuartEaseIn, t); }
        public static float QuartEaseInOut(float t) { return InOut(QuartEaseIn, t); }

        public static float QuintEaseIn(this float t) { return t * t * t * t * t; }
        public static float QuintEaseOut(float t) { return Out(QuintEaseIn, t); }
        public static float QuintEaseInOut(float t) { return InOut(QuintEaseIn, t); }

        public static float SineEaseIn(float t) { return 1.0f - (float)Math.Cos(t * Math.PI * 0.5); }
        public static float SineEaseOut(float t) { return Out(SineEaseIn, t); }
        public static float SineEaseInOut(float t) { return InOut(SineEaseIn, t); }

        /// <summary>
        /// At t 0 or below it returns exactly 0 instead of 2 to the power -10 (about 0.000977); at
        /// t 1 it gives 1.
        /// </summary>
        public static float ExpoEaseIn(float t) { return t <= 0.0f ? 0.0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0)); }
        public static float ExpoEaseOut(float t) { return Out(ExpoEaseIn, t); }
        public static float ExpoEaseInOut(float t) { return InOut(ExpoEaseIn, t); }

        public static float CircEaseIn(float t) { return 1.0f - (float)Math.Sqrt(1.0 - t * t); }
        public static float CircEaseOut(float t) { return Out(CircEaseIn, t); }
        public static float CircEaseInOut(float t) { return InOut(CircEaseIn, t); }

        public static float ElasticEaseIn(float t)
        {
            // The ends are pinned, so t at or below 0 gives 0 and t at or above 1 gives 1.
            if (t <= 0.0f || t >= 1.0f) {
                return t <= 0.0f ? 0.0f : 1.0f;
            }
            // The 1.075 shift with period 0.3 puts the sine at -pi/2 when t is 1, so the curve
            // meets 1 at the end.
            return -(float)(Math.Pow(2.0, 10.0 * (t - 1.0)) * Math.Sin((t - 1.075) * 2.0 * Math.PI / 0.3));
        }
        public static float ElasticEaseOut(float t) { return Out(ElasticEaseIn, t); }
        public static float ElasticEaseInOut(float t) { return InOut(ElasticEaseIn, t); }

        /// <summary>
        /// With s 1.70158 the curve dips below zero before rising: t 0.5 gives about -0.0877, t 1
        /// gives 1.
        /// </summary>
        public static float BackEaseIn(float t) { const float s = 1.70158f; return t * t * ((s + 1.0f) * t - s); }
        public static float BackEaseOut(this float t) { return Out(BackEaseIn, t); }
        public static float BackEaseInOut(float t) { return InOut(BackEaseIn, t); }

        /// <summary>
        /// Flipping an out curve gives the in curve, so bounce is the one family defined from its
        /// Out side.
        /// </summary>
        public static float BounceEaseIn(float t) { return Out(BounceEaseOut, t); }
        public static float BounceEaseOut(this float t)
        {
            // Four parabolas with the same 7.5625 factor; at t 1 the last branch shifts t to about
            // 0.04545, giving 0.015625 plus 0.984375, which is 1.
            if (t < 1.0f / 2.75f) {
                return 7.5625f * t * t;
            }
            if (t < 2.0f / 2.75f) {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f) {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
        public static float BounceEaseInOut(float t) { return InOut(BounceEaseIn, t); }

        // flip(f(flip(t)))
        private static float Out(EasingFunction easeIn, float t)
        {
            // Example: Out(QuadEaseIn, 0.25) is 1 minus 0.75 squared, that is 0.4375.
            return 1.0f - easeIn(1.0f - t);
        }

        // 前半は In を半分に縮めたもの、後半は Out を半分に縮めたもの
        private static float InOut(EasingFunction easeIn, float t)
        {
            // Example for Quad: t 0.25 gives 0.125, t 0.75 gives 0.875, and both halves meet at
            // 0.5 when t is 0.5.
            if (t < 0.5f) {
                return easeIn(t * 2.0f) * 0.5f;
            }
            return 0.5f + Out(easeIn, t * 2.0f - 1.0f) * 0.5f;
        }
    }
}
