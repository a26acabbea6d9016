namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// Wallet reward types by their processor names (the wallet's rewardType; see WalletRewardType).
    /// A point reward is the open kind, valued by the points held.
    /// </summary>
    public static class rewardTypeEnum
    {
        public const int point = WalletRewardType.Open;
    }
}
