namespace Pos
{
    /// <summary>
    /// Sources where the customer was created.
    /// </summary>
    public enum CustomerSource : byte
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Created from a POS Register.
        /// </summary>
        Register = 1,

        /// <summary>
        /// Created from a Customer Portal
        /// </summary>
        CustomerPortal = 2,

        /// <summary>
        /// Created from a Administration Portal
        /// </summary>
        AdminPortal = 3,

        /// <summary>
        /// Created from a mobile device.
        /// </summary>
        Mobile = 4,
    }
}
