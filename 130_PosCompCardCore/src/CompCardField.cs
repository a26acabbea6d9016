namespace Pos.CompCard.Core
{
    /// <summary>
    /// Class defining the fields used for CompCard
    /// </summary>
    public enum CompCardField
    {
        /// <summary>
        /// Names the fields used for comp card data.
        /// </summary>
        CardNumber,
        CardBalances,
        AmountToAdd,
        RemainingBalance,
        CardNumberMasked,
        RewardInfo,
        Balance
    }
}
