/*
 * Battle camera kinds 0 to 2, with Max 3 equal to their count.
 */
namespace Briletro
{
    public enum BattleCameraType
    {
        Camera1 = 0,
        Camera2,
        Fixed,
        Max,
    }
}
