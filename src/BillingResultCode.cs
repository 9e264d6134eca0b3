/*
 * Billing result codes, where 0 is the normal end and errors group by leading digit: 1xxxx are
 * unknown or member errors, 2xxxx registration errors, 3xxxx ID or receipt lookups, and 4xxxx
 * receipts or subscriptions already processed, registered or canceled.
 */
namespace Briletro
{
    public enum BillingResultCode
    {
        Normalend = 0,
        UnknownError = 10001,
        IllegalMemberError = 10002,
        ReceiptRegisterError = 20002,
        SubscriptionRegisterError = 20003,
        ConsumableRegisterError = 20004,
        IllegalGarnorexId = 30001,
        NoRegisteredGarnorexId = 30002,
        ReceiptNotFoundInDB = 30003,
        ProcessedReceiept = 40001,
        RegisteredSubscription = 40002,
        CanceledSubscription = 40003,
    }
}
