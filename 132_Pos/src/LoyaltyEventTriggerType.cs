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
    }
}
