namespace Payment.Common
{
    /// <summary>
    /// Tells what a device sale really did, since a gift card may be read or charged in place of a
    /// card sale.
    /// </summary>
    public enum PaymentDeviceSaleRequestStatus
    {
        SaleTransactionCompleted,
        SaleTransactionFailed,
        GiftCardDataCapturedOnly,
        GiftCardSaleCompletedInsteadOfSale,
        Success,
        Failure,
        GiftCardProcessed,
        CardDataCapture
    }
}
