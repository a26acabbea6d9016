namespace Pos
{
    /// <summary>
    /// The types of checkout counts.
    /// </summary>
    public enum CheckoutType : byte
    {
        /// <summary>
        /// The employee.
        /// </summary>
        Employee = 0,

        /// <summary>
        /// The drawer.
        /// </summary>
        Drawer = 1,

        /// <summary>
        /// This is the number of items in this enum used for logic flags. It does not appear anywhere else.
        /// </summary>
        Max = 2,
    }
}
