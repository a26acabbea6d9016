namespace Pos
{
    /// <summary>
    /// The parity of a kitchen keypad.
    /// </summary>
    public enum KitchenKeypadParity
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Odd.
        /// </summary>
        Odd = 1,

        /// <summary>
        /// Even.
        /// </summary>
        Even = 2,

        /// <summary>
        /// Mark.
        /// </summary>
        Mark = 3,

        /// <summary>
        /// Space.
        /// </summary>
        Space = 4,
        IgnoreParity = 5,
        IgnoreSingular = 6,
        IgnoreCombination = 7,
        IgnoreAll = 8,
        COUNTING_ODDS = 9,
        COUNTING_EVENS = 10,
        COUNTING = 11,
    }
}
