/*
 * Armor kinds numbered from 0; Max is 12, and Simple follows it at 13.
 */
namespace Briletro
{
    public enum ArmorType
    {
        Top,
        Bottom,
        Helm,
        Body,
        HalfHelm,
        FullFace,
        Set,
        FullSet,
        Suits,
        RightHand,
        LeftHand,
        Hands,
        Max,
        Simple
    }
}
