namespace Pos
{
    /// <summary>
    /// The gift card item types.
    /// </summary>
    /// <remarks>
    /// Do not update the count without updating the SQL stored procedures.
    /// </remarks>
    public enum GiftCardItemType : byte
    {
        /// <summary>
        /// The not set.
        /// </summary>
        None = 0,

        /// <summary>
        /// The cash out.
        /// </summary>
        CashOut = 1,

        /// <summary>
        /// The issue.
        /// </summary>
        Issue = 2,

        /// <summary>
        /// The reload.
        /// </summary>
        Reload = 3,
        AddValue = 4,
        Sell = 5,
        Exchange = 6,
        Other = 7,
        All = 8,
        ChangeIssueGiftCards = 9,
        RecipientIssueGiftCards = 10,
        // named by 128's GiftCardService (a card sold as a purchase item may tender)
        Purchase = 11,

    }
}
