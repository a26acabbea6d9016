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
        /// Not told apart: the register runs its card-present transactions under this name, and the
        /// processors take the store's own account for it (Tsys for default(MerchantAccountType),
        /// Vantiv for DebitCredit, WorldPay for Credit), so it is the store's account.
        /// </summary>
        Unknown = Primary,
        Invalid = Unknown,
        None = Unknown,
    }
}
