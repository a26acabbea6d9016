namespace Pos
{
    /// <summary>
    /// The available list of GLExportOtherAccounts
    /// </summary>
    public enum GLExportOtherAccountType : byte
    {
        /// <summary>
        /// Not Assigned
        /// </summary>
        None = 0,

        /// <summary>
        /// The Bank Deposits account
        /// </summary>
        BankDeposits = 1,

        /// <summary>
        /// The Cash Over / Short account
        /// </summary>
        CashOverShort = 2,

        /// <summary>
        /// The Deposits accepted for future master order account
        /// </summary>
        DepositsAccepted = 3,

        /// <summary>
        /// The Deposits redeemed to pay master order account
        /// </summary>
        DepositsRedeemed = 4,

        /// <summary>
        /// The Tips account
        /// </summary>
        Tips = 5,
        Account = 6,
        Amount = 7,
        DailyBalance = 8,
        Date = 9,
        Text = 10,
        Cash = 11,
        GiftCard = 12,
        GiftCertificate = 13,
        Other = 14,
        Paymentech = 15,
        StoreCredit = 16,
    }
}
