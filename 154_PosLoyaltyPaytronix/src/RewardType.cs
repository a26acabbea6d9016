namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// How a Paytronix wallet reward is valued (the wallet's rewardType; see WalletRewardType).
    /// </summary>
    public enum RewardType
    {
        FixedDollarAmount = 1,
        DiscountByItemQuantity = 2
    }
}
