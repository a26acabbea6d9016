namespace Pos
{
    /// <summary>
    /// The marital statuses.
    /// </summary>
    public enum MaritalStatus : sbyte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Single.
        /// </summary>
        Single = 1,

        /// <summary>
        /// Married.
        /// </summary>
        Married = 2,
    }
}
