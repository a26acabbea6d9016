namespace Pos
{
    /// <summary>
    /// The triggers of a loyalty event.
    /// </summary>
    public enum LoyaltyEventTriggerType : byte
    {
        /// <summary>
        /// The customer was created.
        /// </summary>
        CustomerCreated = 0,

        /// <summary>
        /// The customer was registered.
        /// </summary>
        CustomerRegistered = 1,

        /// <summary>
        /// The customer's birthday.
        /// </summary>
        CustomerBirthday = 2,

        /// <summary>
        /// The customer ordered.
        /// </summary>
        CustomerOrdered = 3,
        Action = 4,
        Automatic = 5,
        NearestDates = 6,
        SpecificDates = 7,
        All = 8,
        AtTotal = 9,
        SalesItem = 10,
        Tender = 11,
    }
}
