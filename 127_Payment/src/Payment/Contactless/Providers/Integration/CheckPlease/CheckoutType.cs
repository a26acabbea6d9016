/*
 * Internal enumeration listing five checkout kinds available to this integration.
 */
namespace Payment.Contactless.Providers.Integration.CheckPlease
{
    internal enum CheckoutType
    {
        TexToPay,
        ScanToPay,
        GrabNGo,
        Demo,
        ScanReceiptToPay
    }
}
