using System.Threading.Tasks;
using System.Windows.Threading;

namespace Pos.Windows
{
    /// <summary>
    /// Waiting on a task from the UI thread without freezing it.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Blocks until the task ends while the calling thread's dispatcher keeps processing
        /// messages; the task's exception, if any, is thrown as Wait throws it.
        /// </summary>
        public static void WaitWithPumping(this Task task)
        {
            var frame = new DispatcherFrame();
            task.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
            Dispatcher.PushFrame(frame);
            task.Wait();
        }
    }
}
