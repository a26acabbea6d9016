namespace Syrator.Foundation
{
    /// <summary>
    /// Defines the scope of client connection an event can be raised to.
    /// </summary>
    public enum EventScope
    {
        /// <summary>
        /// Apply event to all connected clients.
        /// </summary>
        All = 0,

        /// <summary>
        /// Apply event to all connections sharing a group with specified client.
        /// </summary>
        Group = 1,
    }
}
