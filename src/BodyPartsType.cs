/*
 * Body part slots numbered from 0; Max is 10, the count of parts before it.
 */
namespace Briletro
{
    public enum BodyPartsType
    {
        Face,
        Hair,
        Top,
        Bottom,
        Head,
        RightHand,
        LeftHand,
        FrontHair,
        BackHair,
        AddHair,
        Max
    }
}
