namespace Pos
{
    /// <summary>
    /// Specifies how to handle tracking and applying guest counts for parties at the main level using GG with tables
    /// </summary>
    public enum GuestCountMethod
    {
        /// <summary>
        /// No method specified, a manually triggered guest count prompt is presented.
        /// </summary>
        None = 0,

        /// <summary>
        /// Prompt the when the party is created.
        /// </summary>
        PromptOnCreateParty = 1,

        /// <summary>
        /// Prompt for the guest count on closing of the party but before all payments are tendered.
        /// </summary>
        PromptOnCloseParty = 2,

        /// <summary>
        /// Specifies that the guest counts should be dynamically prompted by checking pickup item groups and dine in item groups
        /// </summary>
        ByItemGroup = 3,

        /// <summary>
        /// Specifies that the guest counts should be dynamically adjusted as seats are added or deleted from a Party.
        /// </summary>
        BySeatCount = 4,
        AveragePerTableSize = 5,
        Countable = 6,
        TableOrZenmerexSize = 7,
        Uncountable = 8,
        Check = 9,
        Embark = 10,
        Course = 11,
        Disembark = 12,
    }
}
