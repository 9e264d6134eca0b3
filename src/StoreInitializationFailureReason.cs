/*
 * Three store setup failure reasons, valued 0 to 2 in declaration order.
 */
namespace Briletro
{
    public enum StoreInitializationFailureReason
    {
        PurchasingUnavailable,

        NoProductsAvailable,

        AppNotKnown
    }
}
