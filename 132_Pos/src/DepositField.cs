namespace Pos
{
    /// <summary>
    /// An enumeration of deposit fields
    /// </summary>
    public enum DepositField : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Amount.
        /// </summary>
        Amount = 1,

        /// <summary>
        /// Bag.
        /// </summary>
        Bag = 2,

        /// <summary>
        /// Business Date.
        /// </summary>
        BusinessDate = 3,

        /// <summary>
        /// Notes.
        /// </summary>
        Notes = 4,

        /// <summary>
        /// Type, cash or check.
        /// </summary>
        Type = 5
    }
}
