namespace Pos
{
    /// <summary>
    /// Enumeration for the different ways to contact a customer.
    /// </summary>
    public enum ContactMethod : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Pager.
        /// </summary>
        Pager = 1,

        /// <summary>
        /// SMS.
        /// </summary>
        SMS = 2
    }
}
