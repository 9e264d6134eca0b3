/*
 * Day phases as single bits, so they can be OR'd together; for example Dawn|Night is 1 + 16 = 17.
 */
namespace Briletro
{
    public enum MapDayNightCycleFlag
    {
        None = 0,
        Dawn    = 1 << 0, 
        Morning = 1 << 1,
        Daytime = 1 << 2,
        Evening = 1 << 3,
        Night   = 1 << 4,
    }
}
