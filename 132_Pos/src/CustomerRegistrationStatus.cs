namespace Pos
{
    /// <summary>
    /// A GG convenience enumeration for Registration Status.
    /// </summary>
    public enum CustomerRegistrationStatus : byte
    {
        /// <summary>
        /// Any status.
        /// </summary>
        Any = 0,

        /// <summary>
        /// Registered.
        /// </summary>
        Registered = 1,

        /// <summary>
        /// UnRegistered.
        /// </summary>
        UnRegistered = 2,
        NonPromo = 3,
        Promo = 4,
        Both = 5,
        NotRegistered = 6,
    }
}
