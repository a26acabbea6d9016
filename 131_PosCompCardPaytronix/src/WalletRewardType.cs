namespace Pos.CompCard.Paytronix
{
    /// <summary>
    /// Provides the reward type enum for a wallet.
    /// </summary>
    public static class WalletRewardType
    {
        /// <summary>
        /// The fixed value
        /// </summary>
        public const int Fixed = 1;

        /// <summary>
        /// The open value
        /// </summary>
        public const int Open = 2;
    }
}
