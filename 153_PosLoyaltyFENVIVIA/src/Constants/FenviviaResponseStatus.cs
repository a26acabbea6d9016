namespace Pos.Loyalty.FENVIVIA.Constants
{
    /// <summary>
    /// Fenvivia Response Statuses
    /// </summary>
    public enum FenviviaResponseStatus
    {
        /// <summary>
        /// Successful response.
        /// </summary>
        Success,

        /// <summary>
        /// Loyalty system is offline.
        /// </summary>
        Offline,

        /// <summary>
        /// Loyalty card not found.
        /// </summary>
        InvalidCard,

        /// <summary>
        /// Unknown error.
        /// </summary>
        Unknown
    }
}
