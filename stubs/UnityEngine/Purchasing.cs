// Stands in for Unity IAP's failure reasons (UnityEngine.Purchasing), which the purchase SDK reports.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
