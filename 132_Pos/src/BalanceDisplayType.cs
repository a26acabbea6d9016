namespace Pos
{
    /// <summary>
    /// Indicates where a GiftCard balance will be displayed
    /// </summary>
    public enum BalanceDisplayType : byte
    {
        /// <summary>
        /// Balance is printed on a receipt
        /// </summary>
        Print = 0,

        /// <summary>
        /// Balance is displayed on the screen
        /// </summary>
        Display = 1,

        /// <summary>
        /// Balance is both printed and displayed
        /// </summary>
        Both = 2,
        Details = 3,
    }
}
