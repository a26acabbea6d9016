namespace Pos.State.Ordering
{
    /// <summary>
    /// Stored as a byte. None at 0 means the order is not a future-date order.
    /// </summary>
    public enum FutureDateOrderStatus : byte
    {
        None = 0,
        Pending = 1,
        Processed = 2,
        Closed = 3,
        /// <summary>A future-dated order that was reopened (state processor).</summary>
        Cancelled = 4
    }
}
