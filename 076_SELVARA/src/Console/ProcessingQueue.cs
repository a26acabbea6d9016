/*
 * Hands each enqueued item to its own thread-pool work item, which raises
 * OnNewDataToProcessDataHandler with UserObject and the item, so items can run concurrently and
 * finish in any order; EnQueue also signals the inherited event. A static synchronized table, one
 * per type argument, maps managed thread IDs to an object, so a handler can keep per-thread state
 * through the three static accessors.
 */
using System;
using System.Threading;
using System.Collections;

namespace SELVARA.Console
{
    public class ProcessingQueue<T> : TriggeredEvent
    {
        public delegate void NewDataToProcessDataHandler(object UserObject, T newDataToProcess);
        public event NewDataToProcessDataHandler OnNewDataToProcessDataHandler;
        WaitCallback callBack;
        private static Hashtable PerThreadObjectData = null;
        public object UserObject = null;
        public ProcessingQueue()
        {
            callBack = new WaitCallback(ProcessRequest);
            if (PerThreadObjectData == null)
                PerThreadObjectData = Hashtable.Synchronized(new Hashtable());
        }
        public void EnQueue(T newData)
        {
            ThreadPool.QueueUserWorkItem(callBack, newData);
            SetEvent();
        }

        public static object ObjectThreadIdGet()
        {
            if (PerThreadObjectData.Contains(Thread.CurrentThread.ManagedThreadId))
                return PerThreadObjectData[Thread.CurrentThread.ManagedThreadId];
            return null;
        }
        public static void ObjectThreadIdSet(object threadObject)
        { PerThreadObjectData[Thread.CurrentThread.ManagedThreadId] = threadObject; }
        public static void ObjectThreadIdClear()
        { PerThreadObjectData[Thread.CurrentThread.ManagedThreadId] = null; }

        /// <summary>
        /// Runs on a pool thread; with no subscriber the item is dropped.
        /// </summary>
        private void ProcessRequest(object aObject)
        {
            if (OnNewDataToProcessDataHandler != null)
                OnNewDataToProcessDataHandler(UserObject, (T)aObject);
        }


    }
}
