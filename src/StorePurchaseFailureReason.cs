/*
 * Eight purchase failure reasons, valued 0 to 7 in order, so inserting one shifts every later
 * value.
 */
namespace Briletro
{
    public enum StorePurchaseFailureReason
    {
        PurchasingUnavailable,

        ExistingPurchasePending,

        ProductUnavailable,

        SignatureInvalid,

        UserCancelled,

        PaymentDeclined,

        DuplicateTransaction,

        Unknown,
    }
}
