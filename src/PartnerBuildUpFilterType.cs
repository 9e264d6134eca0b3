/*
 * None is -1, so the default value 0 is All; Max equals 6.
 */
namespace Briletro {
    public enum PartnerBuildUpFilterType {
        None = -1,
        All = 0,
        Life = 1,
        Power = 2,
        MagicPower = 3,
        Vitality = 4,
        MagicVitality = 5,

        Max
    };
}
