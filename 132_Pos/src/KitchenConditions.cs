namespace Pos
{
    /// <summary>
    /// The kitchen conditions.
    /// </summary>
    public enum KitchenConditions
    {
        /// <summary>
        /// The first vehicle is out of order.
        /// </summary>
        FirstVehicleOutOfOrder = 0,

        /// <summary>
        /// Additional vehicles are out of order.
        /// </summary>
        AdditionalVehiclesOutOfOrder = 1,
    }
}
