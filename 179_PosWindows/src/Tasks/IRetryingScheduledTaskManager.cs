using System;

namespace Pos.Windows.Tasks
{
    /// <summary>
    /// Manages a timer that executes callbacks.
    /// </summary>
    public interface IRetryingScheduledTaskManager : IDisposable
    {
        /// <summary>
        /// Sets the function to run.
        /// </summary>
        /// <value>
        /// The function to run.
        /// </value>
        Func<bool> FunctionToRun { set; }

        /// <summary>
        /// Gets whether or not a task is scheduled.
        /// </summary>
        /// <value>
        /// Returns whether or not a task is scheduled.
        /// </value>
        bool Scheduled { get; }

        /// <summary>
        /// Cancels the pending task that has been scheduled for execution, but not currently running.
        /// </summary>
        void CancelPendingTask();

        /// <summary>
        /// Call to schedule the task if it's not already scheduled.
        /// </summary>
        bool ScheduleIfNotExists(bool addJitter = false);
    }
}
