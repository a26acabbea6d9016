namespace Pos
{
    /// <summary>
    /// The types of default checked out types.
    /// </summary>
    public enum CustomerDefaultType : byte
    {
        /// <summary>
        /// The none.
        /// </summary>
        None = 0,

        /// <summary>
        /// The location.
        /// </summary>
        Location = 1,

        /// <summary>
        /// The other - string entered from user input.
        /// </summary>
        Other = 2,
        First = 3,
        Last = 4,
        NameAddress = 5,
        Attribute = 6,
        Customer = 7,
    }
}
