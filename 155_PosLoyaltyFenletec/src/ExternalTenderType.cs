namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// The values are equal to the corresponding MICROS_EXTERNAL_PAYMENT_TYPE specifier.
    /// </summary>
    public enum ExternalTenderType
    {
        /// <summary>
        /// The order fixes the underlying values 0, 1 and 2, so reordering changes them.
        /// </summary>
        CreditCard,
        Venmo,
        Paypal,
        ApplePay,
    }
}
