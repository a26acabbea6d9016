namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// A request that moves money: a lost reply is reversed by its amount.
    /// </summary>
    public interface IAmountReversibleRequest
    {
        decimal Amount { get; }
    }
}
