/*
 * Three product kinds valued 0 to 2; Consumable is 0 and the default.
 */
namespace Briletro
{
    public enum StoreProductType
    {
        Consumable,

        NonConsumable,

        Subscription
    }
}
