namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// The unit of a Paytronix wallet's value (the wallet's valueType; see WalletValueType).
    /// </summary>
    public enum ValueType
    {
        Percentage = 1,
        DOLLARS = 2
    }
}
