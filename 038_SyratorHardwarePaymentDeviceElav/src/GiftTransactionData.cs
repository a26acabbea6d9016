namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// The gift card void commands ElavonPaymentDeviceClient reads from a request's
    /// GiftCardVoidCommand field.
    /// </summary>
    public static class GiftTransactionData
    {
        public static class Command
        {
            public const string VoidIssue = "VoidIssue";
            public const string VoidReload = "VoidReload";
            public const string VoidCashOut = "VoidCashOut";
            public const string VoidSale = "VoidSale";
        }
    }
}
