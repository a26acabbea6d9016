namespace Pos
{
    /// <summary>
    /// Used to determine which Comp Card provider comp card items should be associated with the comp card.
    /// </summary>
    public enum CompCardProvider
    {
        /// <summary>
        /// Cannot use comp cards.
        /// </summary>
        None = 0,

        /// <summary>
        /// Uses gift cards to store comp card info.
        /// </summary>
        Paytronix = 1,
        FiservCompCardAdapter = 2,
        SyratorCompCardAdapter = 3,
    }
}
