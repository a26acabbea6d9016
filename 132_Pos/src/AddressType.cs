namespace Pos
{
    /// <summary>
    /// Address Types
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// The customer's Business address
        /// </summary>
        Business = 0,

        /// <summary>
        /// The customer's Home address
        /// </summary>
        Home = 1,

        /// <summary>
        /// The customer's Alternate address
        /// </summary>
        Other = 2,
        OwnLocation = 3,
        OtherLocation = 4,
        Person = 5,
    }
}
