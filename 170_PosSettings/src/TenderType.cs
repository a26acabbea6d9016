namespace Pos.Settings
{
    /// <summary>
    /// Identifies the tender type of a payment made to a POS system.
    /// </summary>
    public enum TenderType : byte
    {
        /// <summary>
        /// Invalid setting - should not be used.
        /// </summary>
        None = 0,

        /// <summary>
        /// Cash payment.
        /// </summary>
        Cash = 1,

        /// <summary>
        /// Credit or Debit card payment.
        /// </summary>
        CreditCard = 2,

        /// <summary>
        /// Gift card payment.
        /// </summary>
        GiftCard = 3,

        /// <summary>
        /// Gift certificate payment.
        /// </summary>
        GiftCertificate = 4,

        /// <summary>
        /// Personal or business check.
        /// </summary>
        Check = 5,

        /// <summary>
        /// Charge to a house account payment.
        /// </summary>
        HouseAccount = 6,

        /// <summary>
        /// External payment method.
        /// </summary>
        External = 7,

        /// <summary>
        /// Debit payment.
        /// </summary>
        Debit = 8,

        /// <summary>
        /// Electronic Benefits Transfer (EBT) payment.
        /// </summary>
        Ebt = 9,
        Coupon = 10,
        Credit = 11,
        Loyalty = 12,
        PayNow = 13,
        DebitCard = 14,
        House = 15,
        Other = 16,
        Charge = 17,
        GiftPayment = 18,
        Paymentech = 19,
        StoreCredit = 20,
        Voucher = 21,
    }
}
