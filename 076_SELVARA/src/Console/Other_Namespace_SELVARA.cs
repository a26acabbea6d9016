using SELVARA.Collection;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace SELVARA.Console
{
	/// <summary>
	/// Class for handling the distribution fo STAN ( Systems Trace Audit Number )
	/// </summary>
	public static class Stan_Mini
	{
		/// <summary>
		/// This is the local folder that contains the STAN text-files which will be used by this instance
		/// </summary>
		static public string Stan_SubDirectory = "";
		/// <summary>
		/// -1 means not loaded yet. Each bank type's file is read once per process, and after that
		/// its counter lives in memory.
		/// </summary>
		private static Int64 nextStan = -1;
		/// <summary>
		/// Counter kept in memory for each bank type once its file has been read
		/// </summary>
		private static ConcurrentDictionary<string, Int64> stanByBankType = new ConcurrentDictionary<string, Int64>();

		/// <summary>
		/// This method creates the next available STAN info which will be used by the application
		/// </summary>
		/// <param name="bankType">name of the STAN file</param>
		/// <param name="mxValue">upper limit, the STAN wraps back to 1 when reached</param>
		/// <param name="pad">length to which the STAN string is zero-padded</param>
		/// <param name="strStan">receives the padded STAN</param>
		/// <returns>the new STAN</returns>
		public static Int64 Stan_Get(string bankType, Int64 mxValue, int pad, ref string strStan)
		{
			string strLast = "0";
			Int64 retVal = -1;

			// The lock is taken on the string object currently held in Stan_SubDirectory.
			// Assigning a new path swaps the lock object.
			lock (Stan_SubDirectory)
			{
				if (!stanByBankType.TryGetValue(bankType, out nextStan))
					nextStan = -1;

				if (nextStan == -1)
				{
					// this is the first time, so read from file ...
					string fileNm = Stan_SubDirectory + bankType + ".stan";
					// The file name is a plain concatenation, so Stan_SubDirectory must end with a
					// separator.
					if (System.IO.File.Exists(fileNm))
					{
						strLast = System.IO.File.ReadAllText(fileNm);
						nextStan = BaseRout.atol(strLast, 1);
					}
					else
					{
						nextStan = 1;  // < -- all empty ? then start again from 1 again ...
					}
				}

				// Each bankType has its own counter. Its file is only consulted on the first
				// call for that bank type.
				retVal = nextStan;
				retVal++;     // < -- move to next stan ...

				// The value wraps to 1 when it reaches mxValue, so the range is 1..mxValue-1. For
				// example, with mxValue 1000000, 999999 is followed by 1.
				if (!(retVal < mxValue))
					retVal = 1;

				nextStan = retVal;        // save next time
				stanByBankType[bankType] = retVal;
			}

			// PadLeft never truncates, so values longer than pad are returned in full.
			strStan = retVal.ToString().PadLeft(pad, '0');

			// The file is written outside the lock, so concurrent callers may write in either
			// order. Write errors are logged, not thrown.
			Stan_Save(bankType);

			return retVal;
		}
		/// <summary>
		/// Save the next STAN value to disk
		/// </summary>
		/// <param name="StanBankType">name of the STAN file</param>
		public static void Stan_Save(string StanBankType)
		{
			string fileNm = Stan_SubDirectory + StanBankType + ".stan";
			Int64 value;
			if (!stanByBankType.TryGetValue(StanBankType, out value))
				value = nextStan;

			try
			{
				System.IO.File.WriteAllText(BaseRout.fix_linux_filename(fileNm), value.ToString());
			}
			catch (Exception xcp)
			{
				BaseRout.LogException(xcp, "Stan_Save");
			}
		}
	}

	public struct Int32Union
	{
		private const uint CHighNibble = 0xFFFF0000;
		private const uint CLowNibble = 0x0000FFFF;

		private uint mValue;

		public Int32Union(int number)
		{
			mValue = (uint)number;
		}
		public int HighNibbleInt
		{
			get
			{
				uint aHighVal = mValue >> 16;
				return (int)aHighVal;
			}
			set
			{
				uint aLowVal = mValue & CLowNibble;
				// The value is shifted left by 16, so only its low 16 bits survive, and the low
				// half is preserved.
				mValue = (uint)(value << 16) | aLowVal;
			}
		}
		public Int16 HighNibbleShort
		{
			get
			{
				// The cast to Int16 reinterprets the bits, e.g. a high half of 0xFFFF reads as -1.
				return (Int16)HighNibbleInt;
			}
			set
			{
				int aHighVal = (int)value;
                HighNibbleInt = aHighVal;
			}
		}
		public int LowNibbleInt
		{
			get
			{
				uint aValue = mValue & CLowNibble;
				return (int)aValue;
			}
			set
			{
				uint aValue = (uint)(value & 0xFFFF);
				mValue = (uint)(mValue & CHighNibble) | aValue;
			}
		}
		public Int16 LowNibbleShort
		{
			get
			{
				return (Int16)LowNibbleInt;
			}
			set
			{
				int aValue = (int)value;
				LowNibbleInt = aValue;
			}
		}

		/// <summary>
		/// For use only in dumps to log files and whatnot ...
		/// </summary>
		public int CurrentValue
		{
			get
			{
				return (int)mValue;
			}
			set
			{
				mValue = (uint)value;
			}
		}
	}

	internal class SINGLETON
	{
		private static readonly object syncRoot = new Object();
		private static SINGLETON instance = null;

		private SINGLETON()
		{
		}

		public static SINGLETON Instance
		{
			get
			{
				// Double-checked locking: the fast path skips the lock once the instance exists.
				if (instance != null)
					return instance;

				lock (syncRoot)
				{
					if (instance == null)
						instance = new SINGLETON();

					return instance;
				}
			}
		}
	}

	public class BenchMark : System.Diagnostics.Stopwatch
	{
		private static Summary summary = new Summary(); // static member - so we have a global summary log ...

		private static bool BenchmarkOn = false;
		private static string LogFileName = "SELVARABenchMark";

		public static void SetLogFile(string logFileName)
		{
			LogFileName = logFileName;
			System.Console.WriteLine("Logging to " + LogFileName);
		}
		public static bool EnableBenchmarking
		{
			set
			{
				BenchmarkOn = value;
                System.Console.WriteLine("Benchmarking status: " + BenchmarkOn.ToString());
			}
		}
		private string label = "BenchMark";

		/// <summary>
		/// Constructor - private to force usage of the factory pattern
		/// </summary>
		/// <param name="Label">label of the timed section</param>
		private BenchMark(string Label)
		{
			label = Label;
		}
		/// <summary>
		/// Called only by factories that know that Benchmarking is enabled / disabled ...
		/// </summary>
		/// <param name="Label">label of the timed section</param>
		/// <returns>a running benchmark, or null when benchmarking is disabled</returns>
		public static BenchMark CreateAndStart(string Label)
		{
			// When benchmarking is off the caller gets null and must check it before use.
			if (!BenchmarkOn)
				return null;

			BenchMark b = new BenchMark(Label);
			b.Start();

			System.Console.WriteLine("Start timer for label: " + Label);

			return b;
		}
		public TimeSpan Log(int exitIx)
		{
			BaseRout.node_sys_log(BenchMark.LogFileName, Error_Number_SELVARA_Enum.MonitoringStopped,
				"LABEL:{" + this.label.PadRight(37)  + "} ==> EXIT:{" + string.Format("{0:D2}", exitIx) + "} >>==>> [" + string.Format("{0:000.000000}", this.Elapsed.TotalSeconds) + " sec] | th." + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString("D6") + " | dt." + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " |");

			// Log does not stop the timer, so calling it on a running benchmark records the time
			// elapsed so far.
			BenchMark.Summary.AddRecord(this.label, this.Elapsed.TotalSeconds);

			return Elapsed;
		}
		public TimeSpan StopAndLog(int exitIx)
		{
			if (this.IsRunning)
				this.Stop();

			return this.Log(exitIx);
		}
        public static void RunTest()
        {
            BenchMark.SetLogFile("myLogFile");
            BenchMark.EnableBenchmarking = true;

            BenchMark b = BenchMark.CreateAndStart("someLabel");

            if (b != null)
            b.StopAndLog(0);


        }
		
		/// <summary>
		/// This class manages the summary of all of the benchmarking that is being completed.
		/// </summary>
		private class Summary
		{
			private static object syncRoot = new object();
			private static System.Collections.Generic.Dictionary<string, Counter> allCounters = new System.Collections.Generic.Dictionary<string, Counter>();

			private static DateTime lastWrite = DateTime.Now;

			public static void AddRecord(string label, Double span)
			{
				lock (syncRoot)
				{
					// Labels are grouped case-insensitively. The CSV shows the first spelling
					// seen.
					string keyName = label.ToLower();

					if (!Summary.allCounters.ContainsKey(keyName))
						Summary.allCounters[keyName] = new Counter(label);

					Summary.allCounters[keyName].AddSpan(span);

					// The CSV is rewritten at most every 30 seconds, and only when a record
					// arrives. Records from the last interval stay unwritten until another one
					// comes in.
					if (Summary.lastWrite.AddSeconds(30.0) < DateTime.Now)
					{
						Summary.WriteToCSVFile();
						Summary.lastWrite = DateTime.Now;
					}
				}
			}

			private static void WriteToCSVFile()
			{
				// inspired from: http://stackoverflow.com/questions/1881789/how-to-write-csv-files-in-c-sharp
				string csvFileName = "BenchMark." + DateTime.Now.ToString("HHmmss") + ".csv";

				if (System.IO.File.Exists(csvFileName))
					System.IO.File.Delete(csvFileName);

				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				sb.Append("LABEL,COUNT,MINIM(sec),MAXIM(sec),AVERAGE(sec),TOTAL(sec)\n");

				foreach (string name in Summary.allCounters.Keys)
					sb.Append(Summary.allCounters[name].Name + ","
						+ Summary.allCounters[name].Count.ToString() + ","
						+ Summary.allCounters[name].MinSpan.ToString() + ","
						+ Summary.allCounters[name].MaxSpan.ToString() + ","
						+ Summary.allCounters[name].AvgSpan.ToString() + ","
						+ Summary.allCounters[name].TotalSpan.ToString() + "\n");


				System.IO.File.WriteAllText(csvFileName, sb.ToString());
			}


		}

		private class Counter
		{
			private string name; // name of the tracked threat/process/thread/loop
			private int count = 0; // count how many times it has ran ...
			private Double totalSpan = 0.0; // add up the total time in timespans
			private Double maxSpan = 0.0;
			private Double minSpan = 0.0;
			private Double avgSpan;

			public string Name { get { return name; } }
			public int Count { get { return count; } }
			public Double TotalSpan { get { return totalSpan; } }
			public Double MaxSpan { get { return maxSpan; } }
			public Double MinSpan { get { return minSpan; } }
			public Double AvgSpan { get { return count > 0 ? totalSpan / (double)count : 0.0; } }

			public Counter(string name)
			{
				this.name = name;
			}

			public void AddSpan(Double span)
			{
				if (span > maxSpan)
					maxSpan = span;

				// 0.0 marks "no sample yet". Because of that, a recorded 0-second span is replaced
				// by the next span.
				if (minSpan == 0.0 || minSpan > span)
					minSpan = span;

				totalSpan += span;
				count++;
			}
		}
	}
}
