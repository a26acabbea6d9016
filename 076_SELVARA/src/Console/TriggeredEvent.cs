/*
 * Wraps an auto-reset wait handle that starts signaled, so the first WaitEvent returns at once;
 * SetEvent releases one waiter, and WaitEvent blocks for up to the given milliseconds.
 */
using System;
using System.Threading;

namespace SELVARA.Console
{
    public class TriggeredEvent
    {
        private EventWaitHandle eventHandle_queues = new EventWaitHandle(true, EventResetMode.AutoReset);
        private object LockObject = new object();
        private object UserData = null;
        
        public void SetEvent()
        {
            eventHandle_queues.Set();
        }
        public void WaitEvent(int milliSeconds)
        {
            eventHandle_queues.WaitOne(milliSeconds, true);
        }
    }

}
