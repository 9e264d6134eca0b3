/*
 * Advertising result kinds numbered 0 (NONE) through 5 (PRESENT).
 */
namespace Briletro
{
    public enum AdvertisingResult
    {
        NONE,
        GACHA,
        GEM,
        CHANGE,
        GOODS,
        PRESENT
    }
}
