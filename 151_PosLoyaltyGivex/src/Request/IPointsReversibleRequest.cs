namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// A request that moves points: a lost reply is reversed by its amount, units and points.
    /// </summary>
    public interface IPointsReversibleRequest
    {
        decimal Amount { get; }

        decimal Units { get; }

        decimal Points { get; }
    }
}
