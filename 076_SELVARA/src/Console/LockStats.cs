/*
 * Collects contention statistics for a named lock: a caller reports an attempt with UpdateTry and
 * then success with UpdateEntry, and the gap between the two is added to a running wait total. The
 * pending attempt time is kept in the dictionary itself, one slot per thread, or a single shared
 * slot when AcrossThreads is set. DateTime.MaxValue ticks in a slot means no attempt is pending.
 * UpdateTicks and UpdateCount add externally measured waits or bare entries, and ToString reports
 * totals and the average as text or a CSV row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;


namespace SELVARA.Console
{
    public class LockStats : Dictionary<int, long>
    {
        private string LockName;

        /// <summary>
        /// Slot key: the managed thread id, or 0 so that all threads share one pending attempt when
        /// AcrossThreads is true.
        /// </summary>
        private int EntryKey
        {
            get
            {
                return (AcrossThreads == true) ? 0 : Thread.CurrentThread.ManagedThreadId;
            }
        }

        /// <summary>
        /// Reads create a MaxValue entry for a thread seen for the first time, so that thread
        /// starts with no pending attempt. Use inside lock(lockObj) does not block because Monitor
        /// locks are reentrant.
        /// </summary>
        private long lTry_Time
        {
            get
            {
                lock (lockObj)
                {
                    if (!this.ContainsKey(this.EntryKey))
                        this[this.EntryKey] = DateTime.MaxValue.Ticks;
                    return this[this.EntryKey];
                }
            }
            set
            {
                lock (lockObj)
                {
                    this[this.EntryKey] = value;
                }
            }
        }

        Int64 Sleep_Time = 0;
        Int64 Try_Count = 0;
        bool AcrossThreads = false;

        readonly object lockObj = new object();
        Int64 Entry_Count = 0;
        Int64 lWait_Time = 0;

        public LockStats(string key) : this(key, false)
        {}

        public LockStats(string key, bool accrossThreads)
        {            
            AcrossThreads = accrossThreads;
            // Only the constructing thread's slot is created here; other threads get theirs lazily
            // through lTry_Time.
            this[this.EntryKey] = DateTime.MaxValue.Ticks;
            LockName = key;
        }

        public void UpdateTry()
        {
            DateTime now = DateTime.Now;
            Int64 ticks = now.Ticks;
            lock (lockObj)
            {
                // A try is recorded only when none is pending; a repeated try keeps the earlier
                // start, so the full wait is measured.
                if (lTry_Time > ticks)
                {
                    Try_Count++;
                    now = DateTime.Now;
                    lTry_Time = now.Ticks;
                }
            }
        }

        public bool UpdateEntry()
        {
            DateTime now = DateTime.Now;
            Int64 ticks = now.Ticks;
            lock (lockObj)
            {
                // Example: a try at tick 1000 and an entry at tick 1500 add one entry and 500
                // ticks to lWait_Time, then the slot resets to MaxValue.
                if (lTry_Time <= ticks)
                {
                    try
                    {
                        Entry_Count++;
                        Int64 lWait = ticks - lTry_Time;
                        lWait_Time += lWait;
                        now = DateTime.MaxValue;
                        lTry_Time = now.Ticks;
                        return true;
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("Exception: " + e.Message + Environment.NewLine + e.StackTrace + Environment.NewLine);
                    }
                }
                else
                {
                    // An entry without a pending try is not counted, but the slot is still reset.
                    now = DateTime.MaxValue;
                    lTry_Time = now.Ticks;
                }
            }
            return false;
        }

        public void UpdateTicks(Int64 ticks, int milli)
        {
            DateTime now = DateTime.Now;
            Int64 itk = now.Ticks;
            lock (lockObj)
            {
                Entry_Count++;
                // ticks are added as given, with no pending-try bookkeeping; milli only feeds
                // Sleep_Time.
                lWait_Time += ticks;
                Sleep_Time += milli;
            }
        }

        public bool UpdateCount()
        {
            lock (lockObj)
            {
                Entry_Count++;
            }
            return true;
        }

        public override string ToString() // override string method
        {
            return this.ToString(false);
        }

        public string ToString(bool csvFormat)
        {
          string res = "";
          Int64 avg_wait = 0;
          lock (lockObj)
          {              
              // Integer division; the average stays 0 when there are no entries. TimeSpan treats
              // 10,000 ticks as one millisecond.
              if (Entry_Count > 0) avg_wait = (Int64)(lWait_Time / Entry_Count);
              TimeSpan wait = new TimeSpan(lWait_Time);
              TimeSpan await= new TimeSpan(avg_wait);
              if (csvFormat)
              {
                  // Commas in the name become '|' so the row keeps five fields, followed by a
                  // trailing comma.
                  res = LockName.Replace(',','|') + "," + Entry_Count + "," + wait.TotalMilliseconds + "," + await.TotalMilliseconds + "," + Sleep_Time + ",";
              }
              else
                res = "LockStats[" + LockName + "]: ENTRY_COUNT=" + Entry_Count + ", Tot. WAIT_TIME=" + wait.TotalSeconds + "s (" + lWait_Time + " ticks), Avg. WAIT_TIME="+ await.TotalSeconds + "s (" + avg_wait + " ticks)";
          }
          return res;
        }
    }
}
