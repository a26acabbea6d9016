namespace Pos.State.Ordering
{
    /// <summary>
    /// The tender category, stored as a byte.
    /// </summary>
    public enum PaymentType : byte
    {
        Cash = 0,
        Check = 1,
        CreditCard = 2,
        External = 3,
        GiftCard = 4, 
        GiftCertificate = 5,
        HouseAccount = 6,
        Debit = 7,
        Ebt = 8,
        // read by the state processor (checkout tips till fill-in, adjustable plain payments)
        CheckoutTips = 9,
        Other = 10,
        StoreValue = 11,
        MoneyTransfer = 12,
        Voucher = 13,
        Prepaid = 14,
        StoreCoupon,
        PayPal
    }
}
