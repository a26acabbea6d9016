/*
 * Hashtable variants built on HashtablezSELVARABaseCase that turn keys into strings before every
 * access. HashtableWithCase keeps case, HashtableIgnoreCase trims and lower-cases keys under a
 * per-instance lock, and HashtableIgnoreCaseThreadUnique also prefixes keys with the calling
 * thread's id so each thread sees only its own entries. HashtableManagedNoCase wraps each value in
 * a ValueWrapper stamped with its write time, can run a background thread that drops entries older
 * than a retention period, and saves or restores its contents as one separator-delimited string.
 */
using System;

namespace SELVARA.Collection
{
	/// <summary>
	/// Keys are converted with ToString but otherwise kept as given, so "Foo" and "foo" are
	/// different entries; a null key throws.
	/// </summary>
	[Serializable]
    public class HashtableWithCase : HashtablezSELVARABaseCase
	{		
        public override object this[object key] 
		{
			get 
			{				
				return base[key.ToString()];
			}
			set 
			{
				base[key.ToString()] = value;
			}
		}

        public override void Add(object key, object value) 
		{
			base.Add(key.ToString(), value);
		}
        public override void Remove(object key) 
		{
			base.Remove(key.ToString());
		}
        public override bool Contains(object key) 
		{
			return base.Contains(key.ToString());
		}

        public override bool ContainsKey(object key) 
		{
			return base.ContainsKey(key.ToString());
		}
	}
	/// <summary>
	/// Each key is stored as the ManagedThreadId, a colon and the trimmed lower-case key, so the
	/// same key used on two threads refers to two entries.
	/// </summary>
	[Serializable]
	public class HashtableIgnoreCaseThreadUnique : HashtableIgnoreCase
	{
		public override object this[object key] 
		{
			get 
			{
				lock(lock_object) 
				{
					return base[System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + key.ToString().Trim().ToLower()];
				}
			}
			set 
			{
				lock(lock_object) 
				{
					base[ System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + key.ToString().Trim().ToLower()] = value;
				}
			}
		}

        /// <summary>
        /// Guards this class's key building and calls; the base class takes its own lock inside.
        /// </summary>
        public object lock_object = new object();

		public override void Add(object key, object value) 
		{
			lock(lock_object) 
			{
				base.Add(System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + key.ToString().Trim().ToLower(), value);
			}
		}
		public override void Remove(object key) 
		{
			lock(lock_object) 
			{
				base.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + key.ToString().Trim().ToLower());
			}
		}
		public override bool Contains(object key) 
		{
			lock(lock_object) 
			{
				return base.Contains(System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + key.ToString().Trim().ToLower());
			}
		}

		public override bool ContainsKey(object key) 
		{
			lock(lock_object) 
			{
				return base.ContainsKey(System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + key.ToString().Trim().ToLower());
			}
		}

		/// <summary>
		/// Removes only the calling thread's entries. The colon in the prefix keeps thread 1 ("1:")
		/// from matching thread 12's keys ("12:"). Matching keys are gathered first and removed in
		/// a second pass, since removing while enumerating Keys would break the enumeration.
		/// </summary>
		public override void Clear() 
		{
			lock(lock_object) 
			{
				string ret = "";
				string current_thread_id = System.Threading.Thread.CurrentThread.ManagedThreadId + ":";
				foreach(string item in this.Keys) 
				{
					if(item.StartsWith(current_thread_id)) 
					{
						ret = ret + item + ",";
					}
				}
				string[] keys_to_clear = ret.Split(new char[] {','},StringSplitOptions.RemoveEmptyEntries);
				foreach(string key_to_clear in keys_to_clear) 
				{
					if(base.ContainsKey(key_to_clear)) 
					{
						base.Remove(key_to_clear);
					}
				}
			}
		}
	}
	/// <summary>
	/// Trims and lower-cases every key, so " Foo " and "foo" share one entry; each access holds a
	/// per-instance lock.
	/// </summary>
	[Serializable]
    public class HashtableIgnoreCase : HashtablezSELVARABaseCase
	{
        private object _lock = new object();
		public override object this[object key] 
		{
			get 
			{
				lock(_lock) 
				{
					return base[key.ToString().Trim().ToLower()];
				}
			}
			set 
			{
				lock(_lock) 
				{
					base[key.ToString().Trim().ToLower()] = value;
				}
			}
		}

        public override void Add(object key, object value) 
		{
			lock(_lock) 
			{
				base.Add(key.ToString().Trim().ToLower(), value);
			}
		}
        public override void Remove(object key) 
		{
			lock(_lock) 
			{
				base.Remove(key.ToString().Trim().ToLower());
			}
		}
        public override bool Contains(object key) 
		{
			lock(_lock) 
			{
				return base.Contains(key.ToString().Trim().ToLower());
			}
		}

        public override bool ContainsKey(object key) 
		{
			lock(_lock) 
			{
				return base.ContainsKey(key.ToString().Trim().ToLower());
			}
		}

		public override string GetString(object key) 
		{
			lock(_lock) 
			{
				return base.GetString(SELVARA.Console.BaseRout.DefaultValue(key).Trim().ToLower());
			}
		}

		public override string[] AllKeys 
		{ 
			get 
			{ 				
				// The array is sized before the lock is taken, so the pos check drops keys added
				// in between, and slots left by keys removed in between stay null.
				string[] retVal = new string[Keys.Count];
				int pos = 0;
				lock(_lock) 
				{
					foreach(string key in Keys) 
					{
						if(pos < retVal.Length) 
						{
							retVal[pos++] = key;
						}
					}
				}				
				return retVal;
			} 
		}
	}
	/// <summary>
	/// Values are stored wrapped in ValueWrapper; the indexer hands back the unwrapped value while
	/// GetValue exposes the wrapper with its write time.
	/// </summary>
	public class HashtableManagedNoCase : HashtableIgnoreCase
	{
        private object syncRoot = new object();
        private bool cleanupThreadRunning = false;
        /// <summary>
        /// Zero sleep and MaxValue lifetime mean no cleanup; Initialize sets both or neither.
        /// </summary>
        private System.TimeSpan cleanLoopSleep = System.TimeSpan.Zero;
        private System.TimeSpan timeToLive = System.TimeSpan.MaxValue;

		/// <summary>
		/// When true, StringKeysValues writes and expects a write time after each value.
		/// </summary>
		public bool SaveTS = true;

		// don't clean up by default
		public HashtableManagedNoCase() 
		{
			Initialize(System.TimeSpan.Zero, System.TimeSpan.MaxValue);
		}

		public HashtableManagedNoCase(System.TimeSpan cleanupThreadIntervalSec, System.TimeSpan retentionInterval) 
		{
			Initialize(cleanupThreadIntervalSec,retentionInterval);
		}

		public void Initialize(System.TimeSpan cleanupThreadInterval, System.TimeSpan retentionInterval) 
		{
			// Intervals under 10 seconds disable cleanup whatever retention is passed. A thread
			// starts only when both values are usable and none is marked running for this
			// instance; the flag is checked again under syncRoot so two callers cannot both launch
			// one.
			if(cleanupThreadInterval.TotalSeconds >= 10) 
			{
				this.cleanLoopSleep = cleanupThreadInterval;
				this.timeToLive = retentionInterval; ;
			} 
			else 
			{
				this.cleanLoopSleep = System.TimeSpan.Zero;
				this.timeToLive = System.TimeSpan.MaxValue;
			}
			if(this.cleanLoopSleep != System.TimeSpan.Zero && this.timeToLive != System.TimeSpan.MaxValue) 
			{
				bool needToStart = false;
				if(!this.cleanupThreadRunning) 
				{
					lock(syncRoot) 
					{
						if(!this.cleanupThreadRunning) 
						{
							this.cleanupThreadRunning = true;
							needToStart = true;
						}
					}
				}
				if(needToStart)
					SELVARA.Console.BaseRout.LaunchNewThread("HashtableManagedNoCase_CleanUp",new System.Threading.ParameterizedThreadStart(CleanUpThread),this);
			} 
			else 
			{
				// Clearing the flag makes a running cleanup loop exit after its current sleep.
				this.cleanupThreadRunning = false;
			}
		}		

        /// <summary>
        /// Each pass collects keys whose last write plus timeToLive lies before now, then removes
        /// them after enumeration, all under SyncRoot. Example: with a 10-minute retention, an
        /// entry is removed on the first pass more than 10 minutes after its last write. The
        /// addition cannot overflow because the thread only runs when timeToLive is not MaxValue.
        /// </summary>
        private void CleanUpThread(object param)
		{
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
			while(cleanupThreadRunning) 
			{
				System.DateTime now = System.DateTime.Now;
                keys.Clear();
				lock(SyncRoot) 
				{
					foreach(string key in this.Keys) 
					{
						ValueWrapper vw = GetValue(key);
						if(vw != null) 
						{
							if(now > vw.LastWrite + timeToLive) 
							{
								keys.Add(key);
							}
						}
					}
					for(int i=0;i<keys.Count;i++)
						this.Remove(keys[i]);
				}
                System.Threading.Thread.Sleep((int)cleanLoopSleep.TotalMilliseconds);
			}
		}

		public override object this[object key]
		{
			get 
			{
                // A missing key, or a stored value that is not a wrapper, reads as null.
                ValueWrapper val = base[key.ToString().Trim().ToLower()] as ValueWrapper;
				return val == null ? null : val.Value;
			}
			set 
			{
                lock(SyncRoot) 
                {
                    // Plain values are wrapped with the current time; a ValueWrapper passed in
                    // keeps its own time, which lets StringKeysValues restore saved timestamps.
                    if(value is ValueWrapper)
                        base[key.ToString().Trim().ToLower()] = value;
                    else
                        base[key.ToString().Trim().ToLower()] = new ValueWrapper(value);
                }
			}
		}

		/// <summary>
		/// Returns the raw wrapper, or null when the key is missing.
		/// </summary>
		public ValueWrapper GetValue(string key) 
		{
			return (ValueWrapper)base[key.Trim().ToLower()];
		}

		public override void Add(object key, object value)
		{
			lock(SyncRoot) 
			{
				base.Add(key.ToString().Trim().ToLower(), new ValueWrapper(value));
			}
		}
		public override void Remove(object key)
		{
			lock(SyncRoot) 
			{
				base.Remove(key.ToString().Trim().ToLower());
			}
		}

		public override bool Contains(object key)
		{
			return base.Contains(key.ToString().Trim().ToLower());
		}

		public override bool ContainsKey(object key)
		{
			return base.ContainsKey(key.ToString().Trim().ToLower());
		}

		/// <summary>
		/// The snapshot is taken under SyncRoot and written outside it. Returns false when the
		/// write succeeded and true when it threw.
		/// </summary>
		public override bool SaveToDisk(string path) 
		{
			string databuffer;
			lock(SyncRoot) 
			{
				databuffer = this.StringKeysValues;
			}
			try 
			{
				System.IO.File.WriteAllText(SELVARA.Console.CleanPath.cleanString(path), databuffer);
				return false;
			} 
			catch 
			{
			}
			return true;
		}

		/// <summary>
		/// Same return convention: false after a successful load, true if the file is missing or
		/// reading fails. Loaded entries are set over the current ones without clearing the table
		/// first.
		/// </summary>
		public override bool GetFromDisk(string path) 
		{
			path = SELVARA.Console.CleanPath.cleanString(path);
			if(System.IO.File.Exists(path)) 
			{
				try 
				{
                    string data = System.IO.File.ReadAllText(path);
					this.StringKeysValues = data;                    
                    return false;
				}
				catch 
				{
				}
			}
			return true;
		}

        /// <summary>
        /// Layout: the separator, then ø when SaveTS is set, then for each key the key, a separator
        /// and the value, plus with SaveTS a separator and the write time in seconds, each record
        /// ending in a separator; the last separator is trimmed. Separators inside values become
        /// spaces so they cannot split a record.
        /// </summary>
        public override string StringKeysValues
		{
			get 
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append(sepChar);
				if(SaveTS) sb.Append("ø");
				foreach(string key in Keys) 
				{
					sb.Append(key);
					sb.Append(sepChar);
					if(SaveTS) 
					{
						ValueWrapper vw = GetValue(key);
						sb.Append(SELVARA.Console.BaseRout.DefaultValue(vw.Value).Replace(sepChar," "));
						sb.Append(sepChar);
						sb.Append(vw.LastWriteAsLong.ToString());
					} 
					else 
					{
						sb.Append(SELVARA.Console.BaseRout.DefaultValue(this[key]).Replace(sepChar," "));
					}
					sb.Append(sepChar);
				}
				return sb.ToString().TrimEnd(sepChar[0]);
			}
			set 
			{
				// A leading character above 224 is taken as the separator for this and later
				// strings; otherwise the current sepChar is kept and parsing starts at the first
				// character.
				if(value.Length < 1) return;
				int valPos = 0;
				string prefix = value.Substring(0,1);
				if(prefix[0] > 224) 
				{
					sepChar = prefix;
					valPos = 1;
				}

				int chunksize = 2;
				// Character 248 is ø, the timestamp marker, so records are read in threes (key,
				// value, seconds) instead of twos.
				if(value[valPos] == 248) 
				{
					chunksize = 3;
					valPos++;
				}
				// Splitting starts after the separator prefix and the marker; the loop below skips
				// any leading empty entry.
				string[] vals = value.Substring(valPos).Split(sepChar[0]);
				// 0 will be empty string in [0]
				if(vals.Length > 1) 
				{
					// eat up any empty vars on the left
					int pos =0;
					for(;pos<vals.Length;pos++) 
					{
						if(!string.IsNullOrEmpty(vals[pos].Trim()))
						{
							break;
						}
					}
					// Chunks are taken while a full one remains, so a trailing partial record is
					// ignored. Example with timestamps: k1, v1, t1, k2, v2, t2 gives entries at 0
					// and 3, and the loop ends at 6. Values come back as strings; without
					// timestamps they get the current time.
					for(;pos<=vals.Length - chunksize;pos+=chunksize) 
					{
						ValueWrapper vw = new ValueWrapper(vals[pos+1]);
						if(chunksize > 2) 
                        {
                            vw.LastWriteAsLong = SELVARA.Console.BaseRout.atol(vals[pos + 2], 0L);
                        }
						this[vals[pos]] = vw;
					}
				}
			}
		}

        private static void WriteStateLine(bool console, string message)
        {
            if (console)
                System.Console.WriteLine(message);
            else
                System.Diagnostics.Debug.WriteLine(message);
        }

        /// <summary>
        /// Prints the entry count and the smallest stored write time in seconds; an empty table
        /// shows the starting sentinel.
        /// </summary>
        public void OutputState(bool console)
        {
            long minSet = 9999999999999999L;
            foreach(string key in this.Keys) 
            {
                ValueWrapper vw = GetValue(key);
                long ts = vw.LastWriteAsLong;
                if(minSet > ts) minSet = ts;
            }
            WriteStateLine(console,"Count:" + this.Count + " | Oldest write:" + minSet);
        }

		/// <summary>
		/// Holds a value and when it was last written; LastWriteAsLong expresses that time as whole
		/// seconds after the fixed _dtBase, the form saved to disk.
		/// </summary>
		public class ValueWrapper 
		{
#region Date CTOR

            private static DateTime _dtBase = DateTime.Parse("2011/12/09");
            private object _value = null;
            private DateTime _lastWrite = DateTime.MinValue;

            public DateTime LastWrite
            {
                get { return _lastWrite; }
            }

            public long LastWriteAsLong
            {
                // The cast drops fractions, so a save and reload rounds the time down to whole
                // seconds.
                get { return (long) (_lastWrite - _dtBase).TotalSeconds; }
                set { _lastWrite = _dtBase.AddSeconds(value); }
            }

            public object Value
            {
                get { return _value; }
            }

      
		    public ValueWrapper(object value)
		    {
                // Wrapping a wrapper copies its value and time instead of nesting, so the
                // timestamp survives re-wrapping.
                if (value is ValueWrapper)
                {
                    _value = ((ValueWrapper)value)._value;
                    this.LastWriteAsLong = ((ValueWrapper)value).LastWriteAsLong;
                }
                else
                {
                    _value = value;
                    _lastWrite = DateTime.Now;
                }
		    }

        public ValueWrapper(object value, DateTime lastRead, DateTime lastWrite)
        {
            _value = value;
            _lastWrite = lastWrite;
        }

		#endregion

            public override string ToString()
            {
                return _value.ToString();
            }
            /// <summary>
            /// These conversions call ToString on the stored value, so a null value throws; the int
            /// conversion parses that text with BaseRout.atoi. Converting from a string or int
            /// creates a wrapper stamped with the current time.
            /// </summary>
            public static implicit operator string(ValueWrapper obj)
            {
                return obj._value.ToString();
            }
            public static implicit operator int(ValueWrapper obj)
            {
                return SELVARA.Console.BaseRout.atoi(obj._value.ToString(),0);
            }
            public static implicit operator ValueWrapper(string obj)
            {
                return new ValueWrapper(obj);
            }
            public static implicit operator ValueWrapper(int obj)
            {
                return new ValueWrapper(obj);
            }
        }
    }
}
