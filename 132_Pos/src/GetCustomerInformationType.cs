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
        PhoneNumber = 2,

        /// <summary>
        /// The card's common data; set on VeriFone Point devices by the version 20 settings converter.
        /// </summary>
        CardCommonData = 3,
        All = 4,
        Disabled = 5,
        Manual = 6,
        Zip = 7,
        CID = 8,
        Both = 9,
    }
}
