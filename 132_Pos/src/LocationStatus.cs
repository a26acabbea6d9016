namespace Pos
{
    /// <summary>
    /// The status of a location.
    /// </summary>
    public enum LocationStatus : byte
    {
        /// <summary>
        /// Enabled.
        /// </summary>
        Enabled = 0,

        /// <summary>
        /// Disabled.
        /// </summary>
        Disabled = 1,

        /// <summary>
        /// Error.
        /// </summary>
        Error = 2,
    }
}
