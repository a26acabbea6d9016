using System;
using System.Threading;
using System.Text;

using SELVARA.Collection;

namespace SELVARA.Console
{
	/// <summary>
	/// Process-wide singleton that gathers contention statistics per lock key. The static
	/// instanceLock guards creation, the flags and both collections.
	/// </summary>
	public class LockWatcher
	{
		static LockWatcher theInstance = null;
		static object instanceLock = new object();

		public static LockWatcher Instance
			{
			// Double-checked creation: the second null test inside the lock stops two threads that
			// both saw null from building two instances.
			get { if (theInstance == null)
					{ lock(instanceLock)
						{ if (theInstance == null)
							theInstance = new LockWatcher();
							}
						}
				return theInstance; } }

		bool bConfigEnabled = false;
		bool isEnabled = false;
		bool isDebugMode = false;
		
		LockStatsList allLockStats = new LockStatsList();
		LogEntryList allLogEntries = new LogEntryList();
		
		/// <summary>
		/// The config is read once here. Enable() can later turn collection back on, but only if
		/// this constructor ran.
		/// </summary>
		private LockWatcher()
			{ // singleton
			if ( Collection.RTSIniManagement.SelvaraFlagStartsWith("FipayEps_LockWatcherEnabled", "Y") )
				{
				isEnabled = true;
				if ( Collection.RTSIniManagement.SelvaraFlagContains("FipayEps_LockWatcherEnabled", "DEBUG") )
					{
					isDebugMode = true;
					}
				else
					isDebugMode = false;
				}
			else
				isEnabled = false;

			bConfigEnabled = true;
			}
		
		public bool Enabled
			{
			get {
				lock(instanceLock)
					{ return isEnabled; }
				}
			}
			
		public void Enable()
			{
			lock(instanceLock)
				{ if (bConfigEnabled) isEnabled = true; }
			}
			
		public void Disable()
			{
			lock(instanceLock)
				{ isEnabled = false; }
			}
			
		protected bool DebugMode
			{
			get {
				return isDebugMode;;
				}
			}
			
		/// <summary>
		/// Entries are kept in memory only. They reach logs\LockWatcher.log when ToString runs in
		/// CSV mode or while disabled.
		/// </summary>
		protected void Log(string strMsg)
			{
			if (DebugMode)
				{
				string logMsg = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.ffffff") +
						" LockWatcher DEBUG " + Thread.CurrentThread.ManagedThreadId + ": " +
						strMsg + Environment.NewLine;
				lock(instanceLock)
					{ allLogEntries.Add(logMsg); }
				}
			}
			
		/// <summary>
		/// Call this before waiting on the lock, so UpdateTry can record the start of the wait. A
		/// missing key is created here, which makes this call also register the key.
		/// </summary>
		public bool BeforeWaitForLock(string key)
			{
			bool bRet = true;
			
			// if disabled, only return;
			if (isEnabled)
				{
				// speed things up by moving these up here.
				int iDebug = Thread.CurrentThread.ManagedThreadId;
				string strKey = key;

				if (DebugMode) Log("BeforeWaitForLock(\"" + key + "\") begins...");
				
				LockStats itemLockStats = null;
				// The lookup and insert must stay inside one lock. Otherwise two threads with a
				// new key could both Add it, and Dictionary.Add throws on a duplicate.
				lock(instanceLock) // singleton, so we need the lock on the container
					{
					if ( !allLockStats.TryGetValue(strKey, out itemLockStats) )
						{
						// Key not found, add new LockStats object
						itemLockStats = new LockStats(strKey);
						allLockStats.Add(strKey, itemLockStats);
						if (DebugMode) Log("BeforeWaitForLock(\"" + strKey + "\") adds new LockStats object to collection, LockStats=" + itemLockStats.ToString());
						}
					}
				// Now I have a LockStats object, whether I created it or existed in my collection
						
				if (itemLockStats != null)
					{
					itemLockStats.UpdateTry();
					if (DebugMode) Log("BeforeWaitForLock(\"" + strKey + "\") sets TryTime for LockStats=" + itemLockStats.ToString());
					}
				else
					bRet = false;
					
				if (DebugMode) Log("BeforeWaitForLock(\"" + strKey + "\") ends.  Return = " + bRet.ToString());
				}
			
			return bRet;
			}
			
		/// <summary>
		/// Unlike the other hooks, UpdateTicks runs while instanceLock is still held.
		/// </summary>
		public void SleepTimeStat(string key, long ticks, int milli)			
			{
			// if disabled, only return;
			if (isEnabled)
				{
				// speed things up by moving these up here.
				int iDebug = Thread.CurrentThread.ManagedThreadId;
				string strKey = key;

				LockStats itemLockStats = null;
				lock(instanceLock) // singleton, so we need the lock on the container
					{
					if ( !allLockStats.TryGetValue(strKey, out itemLockStats) )
						{
						// Key not found, add new LockStats object
						itemLockStats = new LockStats(strKey);
						allLockStats.Add(strKey, itemLockStats);
						}
					itemLockStats.UpdateTicks(ticks,milli);

					}
				}
			}
			
		/// <summary>
		/// A key never passed to BeforeWaitForLock is not created here. The method still returns
		/// true in every case, so callers cannot tell that the key was missing.
		/// </summary>
		public bool AfterGotLock(string key)
			{
			bool bRet = true;
			
			// if disabled, only return;
			if (isEnabled)
				{
				// speed things up by moving these up here.
				int iDebug = Thread.CurrentThread.ManagedThreadId;
				string strKey = key;

				if (DebugMode) Log("AfterGotLock(\"" + strKey + "\") begins...");
				
				LockStats itemLockStats = null;
				lock(instanceLock) // singleton, so we need the lock on the container
					{
					if ( !allLockStats.TryGetValue(strKey, out itemLockStats) )
						{
						// Key not found, error
						bRet = false;
						}
					}
						
						
				if (itemLockStats != null)
					{
					bRet = itemLockStats.UpdateEntry();
					if (DebugMode) Log("AfterGotLock(\"" + strKey + "\") updated Count and WaitTime for LockStats=" + itemLockStats.ToString());
					}
				else
					bRet = false;
					
				if (DebugMode) Log("AfterGotLock(\"" + strKey + "\") ends.  Return = " + bRet.ToString());
				}
			
			return true;
			}
			
		/// <summary>
		/// Counts an entry without timing a wait. The key is created on first use, the same way
		/// BeforeWaitForLock does it.
		/// </summary>
		public bool CountEntry(string key)
			{
			bool bRet = true;
			
			// if disabled, only return;
			if (isEnabled)
				{
				// speed things up by moving these up here.
				int iDebug = Thread.CurrentThread.ManagedThreadId;
				string strKey = key;
				
				LockStats itemLockStats = null;
				lock(instanceLock) // singleton, so we need the lock on the container
					{
					if ( !allLockStats.TryGetValue(strKey, out itemLockStats) )
						{
						// Key not found, add new LockStats object
						itemLockStats = new LockStats(strKey);
						allLockStats.Add(strKey, itemLockStats);
						}
					}
						
						
				if (itemLockStats != null)
					{
					bRet = itemLockStats.UpdateCount();
					
					if (DebugMode) Log("CountEntry(\"" + strKey + "\") updated Count for LockStats=" + itemLockStats.ToString());
					}
				else
					bRet = false;
					
				if (DebugMode) Log("CountEntry(\"" + strKey + "\") ends.  Return = " + bRet.ToString());
				}
			
			return bRet;
			}

		public override string ToString()
			{
			return ToString(false);
			}

		/// <summary>
		/// A CSV request, or any call while disabled, flushes the debug log and lists every key.
		/// While enabled, the plain text gives only the count. CSV output also writes the
		/// performance CSV.
		/// </summary>
		public string ToString(bool csvFormat)
			{
			string strRet = "";
			StringBuilder sbCSV = new StringBuilder();
			
			lock(instanceLock)
				{
				if (csvFormat)
					{
					sbCSV.AppendLine("KEY,ENTRY_COUNT,TOTAL_WAIT_MS,AVERAGE_WAIT_MS,SLEEP_TIME,");
					}
				else
					strRet = "All LockStats Info:" + (isEnabled ? "Enabled" : "Disabled") + " Count=" + allLockStats.Count + Environment.NewLine;
					
				if (!isEnabled | csvFormat)
					{
					if (DebugMode)
						{
						StringBuilder sb = new StringBuilder();
						// instanceLock is already held by the outer block. The monitor is
						// re-entrant, so these nested locks do not deadlock.
						lock(instanceLock)
							{
							foreach(var v in allLogEntries)
								sb.AppendLine(v);
							
							allLogEntries.Clear();
							}
						if (sb.Length>0)
							BaseRout.FileAppendText(@"logs\LockWatcher.log", sb.ToString());
						}
				
					// shouldn't add a bunch of 0 time with waits here.
				
					lock(instanceLock)
						{
						foreach (string key in allLockStats.Keys)
							{
							LockStats value = null;
							if (!allLockStats.TryGetValue(key, out value))
								{ // if it doesn't exist, make one
								value = new LockStats(key);
								}
							
							if (csvFormat)
								sbCSV.AppendLine(value.ToString(true));
							else
								strRet += value.ToString() + Environment.NewLine;
							}
						}
					if (csvFormat)
						{
						// The file name has minute resolution, so two CSV dumps within the same
						// minute target the same name.
						BaseRout.FileFromText(@"logs\LockWatcher_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".csv", sbCSV.ToString());
						TransactionPerformanceWatcher.Instance.ToCSVFile();
						}
					}
				else
					{
					if (!csvFormat)
						strRet += "Enabled, Count=" + allLockStats.Count;
					}
				}
			return strRet;
			}
			
		/// <summary>
		/// Clears only while collection is disabled, so no hook is adding to the collections during
		/// the clear.
		/// </summary>
		public void ClearLockInfo()
			{
			if (bConfigEnabled)
				{
				if (!isEnabled)
					{
					lock(instanceLock)
						{
						allLockStats.Clear();
						allLogEntries.Clear();
						}
					}
				}
			}
		}
}
