/*
 * Runs queued work items on dedicated background threads that all pass each item to one shared
 * callback. SELVARANamedThreadPool keeps one pool per lower-cased name in a static dictionary, so
 * callers that initialize the same name share the same workers. QueueUserWorkItem puts an item on
 * a ThQueueWithEvent and signals its event. Each worker waits on that event, dequeues under a lock
 * on the queue and calls the callback outside the lock, so several items can run at once.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace SELVARA.Console.Threading {
  public class SELVARANamedThreadPool {
    private static object sync_root = new object();
    private static Dictionary<string, SELVARAThreadPool> threadPools = null;
    private static SELVARANamedThreadPool instance = null;
    public static SELVARAThreadPool Initialize(string name, WaitCallback callback) {
      return Initialize(name, callback, Environment.ProcessorCount);
    }
    /// <summary>
    /// The name is lower-cased, so "Main" and "main" give the same pool, and a null name throws on
    /// ToLower. maxThreads counts only when the pool is first created. A later call for an existing
    /// name keeps the pool's size but replaces its callback.
    /// </summary>
    public static SELVARAThreadPool Initialize(string name, WaitCallback callback, int maxThreads) {
      lock (sync_root) {
        if (threadPools == null) threadPools = new Dictionary<string, SELVARAThreadPool>();
        name = name.ToLower();
        if (!threadPools.ContainsKey(name)) {
          threadPools[name] = new SELVARAThreadPool(name, maxThreads);
        }
        threadPools[name].SetDefaultCallback(callback);
        return threadPools[name];
      }
    }
    private SELVARANamedThreadPool() {
      threadPools = new Dictionary<string, SELVARAThreadPool>();
    }
  }

  public class SELVARAThreadPool {
    ThQueueWithEvent<object> _waitingRequests;
    ArrayList _workerThreads;
    public SELVARAThreadPool()
      : this(string.Empty, 1) {
    }

    WaitCallback _callback = null;
    string _name = string.Empty;
    private int _maxWorkerThreads = 1;

    public SELVARAThreadPool(string name, int maxWorkerThreads) {
      InitSELVARAThreadPool(name, maxWorkerThreads);
    }
    private void InitSELVARAThreadPool(string name, int maxWorkerThreads) {
      _name = name;
      _waitingRequests = new ThQueueWithEvent<object>();
      _workerThreads = new ArrayList();
      
      // A value of zero or less keeps the default of one, so every pool has at least one worker.
      // Each thread gets a 256 KB stack and is a background thread, so it does not keep the
      // process alive.
      if (maxWorkerThreads > 0) _maxWorkerThreads = maxWorkerThreads;

      for (int i = 0; i < _maxWorkerThreads; i++) {
        System.Threading.Thread thr = new System.Threading.Thread(this.ProcessQueuedItems, 1024 * 256);
        _workerThreads.Add(thr);
        thr.Name = "SELVARAThreadPool " + name + "#" + i.ToString();
        thr.IsBackground = true;
        thr.Start();
        if (MemoryDebugTraceLog.IsInstanceInitialized("TcpComnxDebugLaunchNewThread")) MemoryDebugTraceLog.AddTrace("TcpComnxDebugLaunchNewThread", "SELVARAThreadPool", thr.Name + " : " + Environment.StackTrace);
      }
    }

    public void SetDefaultCallback(WaitCallback callback) {
      _callback = callback;
    }

    public int MaxThreads {
      get { return _maxWorkerThreads; }
      // The pool can only grow, and no thread is ever stopped. New threads are numbered from the
      // old count, so raising 2 to 4 starts #2 and #3. A value at or below the current count is
      // ignored.
      set {
        if (value > _maxWorkerThreads) {
          for (int i = _maxWorkerThreads; i < value; i++) {
            System.Threading.Thread thr = new System.Threading.Thread(this.ProcessQueuedItems, 1024 * 256);
            _workerThreads.Add(thr);
            thr.Name = "SELVARAThreadPool " + _name + "#" + i.ToString();
            thr.IsBackground = true;
            thr.Start();
            if (MemoryDebugTraceLog.IsInstanceInitialized("TcpComnxDebugLaunchNewThread")) MemoryDebugTraceLog.AddTrace("TcpComnxDebugLaunchNewThread", "MaxThreads", thr.Name + " : " + Environment.StackTrace);
          }
          _maxWorkerThreads = value;
        }
      }
    }

    public void QueueUserWorkItem(object state) {
      lock (_waitingRequests) {
        // Enqueue on ThQueueWithEvent already sets the event, so the following SetEvent only
        // repeats the signal.
        _waitingRequests.Enqueue(state);
        _waitingRequests.SetEvent();
      }
    }

    private void ProcessQueuedItems() {
      while (true) {
        try {
          if (_waitingRequests == null) Thread.Sleep(1000);

          // check if the queue has something, if not, wait for event to be set
          if (_waitingRequests.Count == 0) _waitingRequests.WaitEvent(10000);

          if (_waitingRequests.Count > 0) {
            // Get the request out of queue
            object o = null;
            // Count is checked again under the lock because another worker may have taken the item
            // since the unlocked check.
            lock (_waitingRequests) {
              if (_waitingRequests.Count > 0) o = _waitingRequests.Dequeue();
            } //lock (_waitingRequests)

            // issue the callback 
            if (o != null) {
              // The callback is read when the item is dispatched, so SetDefaultCallback affects
              // items dispatched later. An item dequeued while no callback is set is dropped.
              if (_callback != null) _callback(o);
            }
          } //if (_waitingRequests.Count > 0)
        } // try
        catch (Exception ex) {
          // An exception from the callback is logged and the loop goes on, so one failing item
          // does not end the worker.
          BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Error_During_Processing, "Threading.SELVARAThreadPool ProcessQueuedItems " + ex.Message + "\r\n" + ex.StackTrace);
        }
      } // while true
    }


  } //class SELVARAThreadPool

  ///<summary>
  /// Class that combines the Queue class with the .NET Events
  ///</summary>
  ///<remarks>
  /// This class combines the Queue class with the Event so that we can block 
  /// threads on the queue. It will be selfsuffient because it encapsulates 
  /// the whole implementation how does the threading sync locking work. 
  ///</remarks>
  public class ThQueueWithEvent<T> : Queue<T> {
    /// <summary>
    /// This hides Queue&lt;T&gt;.Enqueue rather than overriding it, so the event is set only when
    /// the call is made through a ThQueueWithEvent reference.
    /// </summary>
    public void Enqueue(T object_to_queue) {
      base.Enqueue(object_to_queue);
      SetEvent();
    }

    public void EnqueueTimer(T object_to_queue) {
      Enqueue(object_to_queue);
      queued_object_at = DateTime.Now;
    }
    
    /// <summary>
    /// The limit is measured from the last EnqueueTimer call. Before any such call that time is
    /// DateTime.MinValue, so any non-negative timeout gives true.
    /// </summary>
    public bool TimedOut(int timeout_seconds) {
      if (DateTime.Now > queued_object_at.AddSeconds(timeout_seconds)) return true; else return false;
    }

    private System.Threading.EventWaitHandle eventHandle_queues = new EventWaitHandle(true, EventResetMode.AutoReset);

    public void SetEvent() {
      eventHandle_queues.Set();
    }

    public void WaitEvent(int milliSeconds) {
      // will wait either for the event to be set or until the specified number of milliseconds passes
      eventHandle_queues.WaitOne(milliSeconds, true);
    }

    public string UserData = "";
    public object LockObject = new object();

    public DateTime queued_object_at = DateTime.MinValue;

  }

}
