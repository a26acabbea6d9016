/*
 * Runs queued WaitCallback work items on its own set of background threads, apart from the .NET
 * thread pool. QueueUserWorkItem wraps a callback and its state, enqueues it under the queue's
 * SyncRoot lock and signals _workerThreadNeeded. Each worker in ProcessQueuedItems dequeues under
 * the same lock, waits on that semaphore while the queue is empty, and runs the callback while
 * counted in _inUseThreads. StartRunning must be called once to create the workers, and
 * ApartmentState takes effect only if set before it. All state is static, so the whole program
 * shares one pool.
 */
using System;
using System.Collections;
using System.Threading;

namespace SELVARA.Console.Threading
{
	public class ManagedThreadPool
	{
		/// <summary>
		/// Defaults to one worker, so items run one at a time in queue order unless MaxThreads is
		/// raised.
		/// </summary>
		private static int _maxWorkerThreads = 1;
		private static Queue _waitingCallbacks;
		/// <summary>
		/// The most recently queued item. Enqueueing sets it and a worker clears it when it
		/// dequeues that same item; BottomItem reads it.
		/// </summary>
		private static ManagedThreadPool.WaitingCallback _bottomItem = null;
		/// <summary>
		/// One AddOne per queued item; workers call WaitOne only after finding the queue empty.
		/// </summary>
		private static Semaphore _workerThreadNeeded;
		private static ArrayList _workerThreads;
		/// <summary>
		/// Changed only through Interlocked by workers around each callback.
		/// </summary>
		private static int _inUseThreads;
		private static bool _isRunning = false;
		private static ApartmentState _apartmentState = ApartmentState.MTA;

		static ManagedThreadPool()
		{
			_waitingCallbacks = new Queue();
			_workerThreads = new ArrayList();
			_inUseThreads = 0;
			_workerThreadNeeded = new Semaphore(0);
		}

		public static ApartmentState ApartmentState
		{
			get{return _apartmentState;}
			// Ignored once running, because the workers already exist with the earlier apartment
			// state.
			set{if(!_isRunning) _apartmentState = value;}
		}

		public static Boolean StartRunning()
		{
			// A second call starts nothing and returns false.
			if(_isRunning)
				return false;

			for(Int32 i=0; i<_maxWorkerThreads; i++)
			{
				// Each worker is a background thread, so pending or running items do not keep the
				// process alive at exit.
				Thread workerThread = new Thread(new ThreadStart(ProcessQueuedItems),256*1024);//256k of stack
				workerThread.SetApartmentState(_apartmentState);
				_workerThreads.Add(workerThread);
				workerThread.Name = "ManagedPoolThread #" + i.ToString();
				workerThread.IsBackground = true;
				workerThread.Start();

				// Traces the thread start only when the named debug log instance exists.
				if (MemoryDebugTraceLog.IsInstanceInitialized("TcpComnxDebugLaunchNewThread"))
					MemoryDebugTraceLog.AddTrace ("TcpComnxDebugLaunchNewThread", "StartRunning", workerThread.Name + " : " + Environment.StackTrace);
			}

			_isRunning = true;
			return true;
		}

		private class WaitingCallback
		{
			private WaitCallback _callback;
			private Object _state;

			public WaitingCallback(WaitCallback callback, Object state)
			{
				_callback = callback;
				_state = state;
			}

			public WaitCallback Callback
			{
				get{return _callback;}
			}

			public Object State
			{
				get{return _state;}
			}
		}

		public static void QueueUserWorkItem(WaitCallback callback)
		{
            QueueUserWorkItem(callback, null);
		}

		public static void QueueUserWorkItem(WaitCallback callback, Object state)
		{		
			ManagedThreadPool.WaitingCallback waiting = new WaitingCallback(callback,state);
			lock(_waitingCallbacks.SyncRoot)
			{
				// Set inside the lock so BottomItem and the workers see it in step with the queue.
				_bottomItem = waiting;
				_waitingCallbacks.Enqueue(waiting);
			}
			_workerThreadNeeded.AddOne();
		}

		/// <summary>
		/// Disposes the state of each waiting item that is IDisposable and drops all waiting items;
		/// any exception from Dispose is swallowed and the queue is still cleared. Callbacks
		/// already running are not affected.
		/// </summary>
		public static void EmptyQueue()
		{
			lock(_waitingCallbacks.SyncRoot)
			{
                try
                {
                    foreach(Object state in _waitingCallbacks)
                    {
                        WaitingCallback wc = (WaitingCallback)state;
                        if(wc.State is IDisposable)
                            ((IDisposable)wc.State).Dispose();
                    }
                }
                catch{}
				_waitingCallbacks.Clear();
				// Resets the pending count to match the now-empty queue, inside the same lock so
				// no enqueue slips between.
				_workerThreadNeeded.Reset(0);
			}
		}

		public static Int32 MaxThreads
		{
			get{return _maxWorkerThreads;}
			set
			{
				// The count only grows: a smaller value is ignored. Raising it starts the extra
				// workers at once; from 1 to 4 starts threads #1 to #3.
				if(value > _maxWorkerThreads)
				{
					for(Int32 i=_maxWorkerThreads; i<value; i++)
					{
						Thread workerThread = new Thread(new ThreadStart(ProcessQueuedItems),256*1024);
						_workerThreads.Add(workerThread);
						workerThread.Name = "ManagedPoolThread #" + i.ToString();
						workerThread.IsBackground = true;
						workerThread.Start();

						if (MemoryDebugTraceLog.IsInstanceInitialized("TcpComnxDebugLaunchNewThread"))
							MemoryDebugTraceLog.AddTrace ("TcpComnxDebugLaunchNewThread", "MaxThreads", workerThread.Name + " : " + Environment.StackTrace);
					}
					_maxWorkerThreads = value;
				}
			}
		}
		
		public static Int32 ActiveThreads
		{
			get{return _inUseThreads;}
		}

		public static Int32 WaitingCallbacks
		{
			get
			{
				lock(_waitingCallbacks.SyncRoot)
				{
					return _waitingCallbacks.Count;
				}
			}
		}

		/// <summary>
		/// State of the oldest waiting item. Queue.Peek throws on an empty queue, and that is
		/// caught as null; a null state gives null too.
		/// </summary>
		public static Object TopItem
		{
			get 
			{
                try
                {
					lock (_waitingCallbacks.SyncRoot)
					{
						WaitingCallback waiting = _waitingCallbacks.Peek() as WaitingCallback;

						if(waiting != null)
							return waiting.State;
						return null;
					}
                }
                catch
                {
					return null;
                }
			}
		}

		public static Object BottomItem
		{
			get
			{
				lock(_waitingCallbacks.SyncRoot)
				{
					WaitingCallback waiting = _bottomItem;

					if(waiting != null)
						return waiting.State;
					
					return null;
				}
			}
		}

		public static int NumItemsInQueue
		{
			get {
				return _waitingCallbacks.Count;
			}
		}

		private static void ProcessQueuedItems()
		{
			while(true)
			{
				WaitingCallback waiting = null;

				while(waiting == null)
				{
					lock(_waitingCallbacks.SyncRoot)
					{
						if(_waitingCallbacks.Count > 0)
						{
                            try
                            {
							    waiting = (WaitingCallback)_waitingCallbacks.Dequeue();
							    // Clears _bottomItem once the newest item is taken, so BottomItem
							    // never reports an item no longer queued.
							    if(waiting == _bottomItem)
								    _bottomItem = null;
                            }
                            catch(Exception ex)
                            {
                                BaseRout.LogException(ex, string.Format("Error 360: callback failed: {0}", ex.Message));
                            }
						}
					}

					// Waits outside the lock so producers can still enqueue and signal.
					if(waiting == null)
						_workerThreadNeeded.WaitOne();
				}

				// Any exception from the callback is swallowed so the worker keeps looping; the
				// finally always undoes the in-use count.
				try
				{
					Interlocked.Increment(ref _inUseThreads);
					waiting.Callback(waiting.State);
				}
                catch{}
				finally
				{
					Interlocked.Decrement(ref _inUseThreads);
				}
			}
		}
	}
}
