/*
 * Backed by a byte, so values must fit in 0 to 255; None (0) is the default.
 */
namespace Briletro {
    //Numbersの報酬上昇効果
    public enum NumbersBonusEffectType : byte {
        None = 0,
        RewardMedalUp = 1,
    }
}
