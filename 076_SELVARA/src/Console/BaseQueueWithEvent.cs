/*
 * Holds a generic FIFO queue whose adds, removals and clears lock on the queue, and signals the
 * inherited auto-reset event on every add so that a consumer waiting in WaitEvent wakes to drain
 * it.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
    public class BaseQueueWithEvent<T> : TriggeredEvent
    {
        public object UserData = null;
        private Queue<T> local_Queue = new Queue<T>();
        public bool isReady = true;
        public int Count
        {
            get { return local_Queue.Count; }
        }
        public void EnQueue(T newData)
        {
            lock (local_Queue)
            {
                local_Queue.Enqueue(newData);
            }
            SetEvent();
        }
        public T DeQueue()
        {
            // An empty queue gives default(T); the count is checked again under the lock in case
            // another thread took the last item in between.
            if (local_Queue.Count == 0) return default(T);
            lock (local_Queue)
            {
                if (local_Queue.Count != 0)
                    return local_Queue.Dequeue();
                return default(T);
            }
        }

        public T Peek()
        {
            return local_Queue.Peek();
        }
        public void Clear()
        {
            lock (local_Queue)
            {
                local_Queue.Clear();
            }
        }
    }
}
