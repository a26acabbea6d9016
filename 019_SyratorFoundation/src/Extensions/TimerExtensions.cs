using System;
using System.Threading;

namespace Syrator.Foundation.Extensions
{
    public static class TimerExtensions
    {
        #region Methods

        /// <summary>
        /// Stops the timer, then disposes it on a background task so the caller does not block
        /// while a running callback finishes.
        /// </summary>
        public static void DisposeCorrectly(this Timer timer)
        {
            var disposeWaitHandlEvent = new ManualResetEvent(false);

            // Disable Timer
            timer.Change(-1, -1);

            // Wait for Timer Callback to Finish Exiting
            var isDisposed = false;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                while (!isDisposed)
                {
                    // Dispose(WaitHandle) signals the handle once all queued callbacks have
                    // completed. The task waits for that before freeing the handle.
                    isDisposed = timer.Dispose(disposeWaitHandlEvent);
                    if (isDisposed)
                    {
                        disposeWaitHandlEvent.WaitOne();
                        disposeWaitHandlEvent.Dispose();
                    }
                }
            });
        }

        public static void Stop(this Timer timer)
        {
            timer.Change(-1, -1);
        }

        #endregion |Methods
    }
}
