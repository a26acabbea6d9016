namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines an interface for a the heartbeat interval manager
    /// </summary>
    public interface IHeartbeatIntervalManager
    {
        /// <summary>
        /// Updates the heartbeat interval.
        /// </summary>
        /// <param name="interval">The interval. Interval is in seconds.</param>
        void UpdateHeartbeatInterval(int interval);
    }
}
