namespace Pos
{
    /// <summary>
    /// The types of customer identification for DialCustomer.
    /// </summary>
    public enum GetCustomerInformationType : byte
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0, 

        /// <summary>
        /// Email Address lookup type.
        /// </summary>
        EmailAddress = 1, 

        /// <summary>
        /// Phone Number lookup type.
        /// </summary>
        PhoneNumber = 2
    }
}
