namespace Pos.Register.DataPublisher.Enums
{
    /// <summary>
    /// Enum representing the events that can be sent to the Order Event Bridge.
    /// </summary>
    public enum OrderEventTypes
    {
        /// <summary>
        /// Explicit numbers keep each value fixed regardless of declaration order.
        /// </summary>
        OrderItemsSentToKitchen = 0,
        OrderItemsFired = 1,
        OrderItemsBumped = 2,
        OrderBumpedFromAllNonExpo = 3,
        OrderBumpedFromAll = 4,
    }
}
