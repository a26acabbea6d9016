namespace Syrator.Credit
{
    /// <summary>
    /// The merchant account a card transaction is run under: the store's own (card present)
    /// account or its e-commerce (card not present) account. Stored as a byte in the saved state,
    /// so the numbers must not change. The processors name the two accounts in their own words;
    /// each of those names stands for one of the two values.
    /// </summary>
    public enum MerchantAccountType : byte
    {
        /// <summary>
        /// The store's own account; the default value.
        /// </summary>
        Primary = 0,
        Default = Primary,
        Standard = Primary,
        Main = Primary,
        Merchant = Primary,
        Credit = Primary,
        DebitCredit = Primary,
        CardPresent = Primary,
        BrickAndMortar = Primary,
        Swiped = Primary,
        EMV = Primary,
        Visa = Primary,

        /// <summary>
        /// The e-commerce account, for cards that are not present.
        /// </summary>
        ECommerce = 1,
        eCommerce = ECommerce,
        Ecommerce = ECommerce,
        Online = ECommerce,
        CardNotPresent = ECommerce,
        Keyed = ECommerce,
        Magstripe = ECommerce,

        /// <summary>
        /// Not known; no processor account is picked for it.
        /// </summary>
        Unknown = 255,
        Invalid = Unknown,
        None = Unknown,
    }
}
