/*
 * Records a sync task's outcome with setters that return the same status so calls can be chained;
 * a new status is unsuccessful but allowed to retry.
 */
namespace Pos.Windows.Tasks
{
    public class SynchronizationTaskStatus
    {
        public SynchronizationTaskStatus()
        {
            ShouldRetry = true;
            WasSuccessful = false;
        }

        public bool ShouldAddJitter { get; set; }
        public bool ShouldRetry { get; set; }
        public bool WasSuccessful { get; set; }

        /// <summary>
        /// Adding jitter also turns retry back on, undoing an earlier DoNoRetry.
        /// </summary>
        public SynchronizationTaskStatus AddJitter()
        {
            ShouldAddJitter = true;
            ShouldRetry = true;
            return this;
        }

        public SynchronizationTaskStatus DoNoRetry()
        {
            ShouldRetry = false;
            return this;
        }

        /// <summary>
        /// SetFailure changes only the success flag and leaves the retry and jitter settings as
        /// they were.
        /// </summary>
        public SynchronizationTaskStatus SetFailure()
        {
            WasSuccessful = false;
            return this;
        }

        public SynchronizationTaskStatus SetSuccessful()
        {
            WasSuccessful = true;
            return this;
        }
    }
}
