/*
 * Names the animation IDs that several motions share, grouped by situation: character creation,
 * common movement and sitting, fishing, emotes and battle. As plain int constants rather than an
 * enum, they compare directly with any int ID, but nothing checks that two names keep distinct
 * values.
 */
namespace Briletro
{
    /// <summary>
    /// まとめられたIDに対する定数を集めたクラス。
    /// 複数のモーションから共通的に参照するため byte はやめました。
    /// コードの見やすさ改善と、enum ではなく定数としているのは HumanoidCharacter を利用しないケースの考慮です。
    /// あと、数値依存であるとリファクタで使われてないと言われない可能性もあります。
    /// </summary>
    public static class AnimationGroupConstant
    {
        //00010000を意識した数値にしております
        public const int ANIM_CREATE_IDLE = 0x2711;
        public const int ANIM_CREATE_GESTURE1 = 0x2712;

        /// <summary>
        /// The hex values sit on decimal steps above 10000: 0x2711 is 10001 and 0x2775 is 10101, so
        /// each new group starts just past a multiple of 100.
        /// </summary>
        public const int ANIM_COMMON_IDLE = 0x2775;
        public const int ANIM_COMMON_WALK = 0x2776;
        public const int ANIM_COMMON_RUN = 0x2777;
        public const int ANIM_COMMON_DASH = 0x2778;
        public const int ANIM_COMMON_SIT_START = 0x2779;
        public const int ANIM_COMMON_SIT_LOOP = 0x277a;
        public const int ANIM_COMMON_SIT_END = 0x277b;

        /// <summary>
        /// Zero lies below every other ID here, since all of them are 10001 or more.
        /// </summary>
        public const int ANIM_FISH_NONE = 0x0000;
        public const int ANIM_FISH_START = 0x2789;
        public const int ANIM_FISH_LOOP = 0x278a;
        public const int ANIM_FISH_END = 0x278b;
        public const int ANIM_FISH_HIT_LOOP = 0x278c;
        public const int ANIM_FISH_HIT_END = 0x278d;
        public const int ANIM_FISH_HIT_SUC = 0x278e;
        public const int ANIM_FISH_FALSE_LOOP = 0x278f;

        public const int ANIM_FISH_HIT_SUC_LOOP1 = 0x2790;
        public const int ANIM_FISH_HIT_SUC_LOOP2 = 0x2791;
        public const int ANIM_FISH_HIT_SUC_LOOP3 = 0x2792;

        public const int ANIM_FISH_LAND_LOOP = 0x2793;

        public const int ANIM_FISH_HIT_SUC_LOOP_S = 0x2794;
        public const int ANIM_FISH_HIT_SUC_LOOP_L = 0x2795;
        public const int ANIM_FISH_HIT_SUC_LOOP_XL = 0x2796;

        public const int ANIM_EMOTION_WEEP = 0x27ab;
        public const int ANIM_EMOTION_BYEBYE = 0x27ad;
        public const int ANIM_EMOTION_HAPPY = 0x27af;
        public const int ANIM_EMOTION_SALUTATION_H = 0x27b2;
        public const int ANIM_EMOTION_CHEER = 0x27c0;
        public const int ANIM_EMOTION_PVP_WIN = 0x27d2;


        /// <summary>
        /// Battle groups advance by 100 in decimal: idle 0x27d9 is 10201, step back 0x283d is 10301
        /// and damage 0x28a1 is 10401, up to aria start 0x2a31 at 10801.
        /// </summary>
        public const int ANIM_BATTLE_IDLE = 0x27d9;
        public const int ANIM_BATTLE_RUN = 0x27da;

        public const int ANIM_BATTLE_STEP_BACK = 0x283d;
        public const int ANIM_BATTLE_STEP_RIGHT = 0x283e;
        public const int ANIM_BATTLE_STEP_LEFT = 0x283f;

        public const int ANIM_BATTLE_DAMAGE = 0x28a1;
        public const int ANIM_BATTLE_DAMAGE_BIG = 0x28a2;

        public const int ANIM_BATTLE_DEFENSE_START = 0x2905;
        public const int ANIM_BATTLE_DEFENSE_LOOP = 0x2906;
        public const int ANIM_BATTLE_DEFENSE_SUCCESS = 0x2907;
        public const int ANIM_BATTLE_DEFENSE_END = 0x2908;

        /// <summary>
        /// Avoid repeats the defense start, loop, success and end order ten higher: 0x290f is 10511
        /// against 10501.
        /// </summary>
        public const int ANIM_BATTLE_AVOID_START = 0x290f;
        public const int ANIM_BATTLE_AVOID_LOOP = 0x2910;
        public const int ANIM_BATTLE_AVOID_SUCCESS = 0x2911;
        public const int ANIM_BATTLE_AVOID_END = 0x2912;

        public const int ANIM_BATTLE_DEAD = 0x2969;
        public const int ANIM_BATTLE_DEAD_LOOP = 0x296a;
        public const int ANIM_BATTLE_DEAD_END = 0x296b;

        public const int ANIM_BATTLE_ATTACK = 0x29cd;

        public const int ANIM_BATTLE_ARIA_START = 0x2a31;
        public const int ANIM_BATTLE_ARIA_LOOP = 0x2a32;
        public const int ANIM_BATTLE_ARIA_SUCCESS = 0x2a33;

    }
}
