namespace Pos
{
    /// <summary>
    /// The types of labels.
    /// </summary>
    public enum LabelType : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Item.
        /// </summary>
        Item = 1,

        /// <summary>
        /// Summary.
        /// </summary>
        Summary = 2,
        Approval = 3,
        ChefQueue = 4,
        OrderReady = 5,
        Binder = 6,
        Dots = 7,
        Thermal = 8,
    }
}
