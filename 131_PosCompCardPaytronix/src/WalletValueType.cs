namespace Pos.CompCard.Paytronix
{
    /// <summary>
    /// Provides the value type enum for a wallet.
    /// </summary>
    public static class WalletValueType
    {
        /// <summary>
        /// The percent value
        /// </summary>
        public const int Percent = 1;

        /// <summary>
        /// The dollar value
        /// </summary>
        public const int Dollar = 2;
    }
}
