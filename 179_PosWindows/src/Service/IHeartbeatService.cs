using System;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for the terminal heartbeat synchronization mechanism.
    /// </summary>
    public interface IHeartbeatService : IDisposable
    {
        /// <summary>
        /// Gets the time interval between heartbeat pulses.
        /// </summary>
        TimeSpan HeartbeatInterval { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is healthy.
        /// </summary>
        bool IsHealthy { get; }

        /// <summary>
        /// Gets the heartbeat status for use in diagnostic code.
        /// </summary>
        HeartbeatStatus Status { get; }

        /// <summary>
        /// Sets the heartbeat interval if the parameter passed in is a valid value.
        /// </summary>
        /// <param name="heartbeatIntervalInMilliseconds">The heartbeat interval in milliseconds.</param>
        /// <returns><c>true</c> if the heartbeat interval was successfully updated; otherwise <c>false</c>.</returns>
        bool SetHeartbeatInterval(int heartbeatIntervalInMilliseconds);

        /// <summary>
        /// Starts the platform heartbeat mechanism, which is a regular timer that kicks off events
        /// and time-consuming tasks at regular intervals.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the platform heartbeat.
        /// </summary>
        void Stop();
    }
}
