namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// Wallet value types by their processor names (the wallet's valueType; see WalletValueType).
    /// </summary>
    public static class valueTypeEnum
    {
        public const int percentage = WalletValueType.Percent;
    }
}
