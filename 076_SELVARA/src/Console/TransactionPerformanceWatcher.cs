/*
 * Times the stages of each transaction and writes them to CSV. Callers pass a stage name with
 * request or response data. The data is decoded into command, store, terminal and invoice, the
 * transaction is keyed as store/terminal/invoice, and GetTaskName normalizes the stage name. Start
 * records a stage's first start tick and Complete its first end tick, both under instanceLock.
 * ToCSVFile lays out one row per transaction and one column per stage. Unless the INI flag starts
 * with Y at construction, nothing is recorded.
 */
using System;
using System.Collections.Generic;
using System.Text;

using SELVARA.Collection;

namespace SELVARA.Console
{
	public class TransactionPerformanceWatcher
	{
		#region singleton
		static TransactionPerformanceWatcher theInstance = null;
		static object instanceLock = new object();
		/// <summary>
		/// Double-checked creation under instanceLock, the same object that guards the transaction
		/// table.
		/// </summary>
		public static TransactionPerformanceWatcher Instance
			{
			get { if (theInstance == null)
					{ lock(instanceLock)
						{ if (theInstance == null)
							theInstance = new TransactionPerformanceWatcher();
							}
						}
				return theInstance; } }

		#endregion

		#region inner class definations

		class Task
			{
			public string Name;
			public long StartTicks;
			public long EndTicks;
			public bool Completed;

			public Task(string name)
				{
				Name = null;
				// These sentinels keep EndTicks below StartTicks until both are set, so Time is -1
				// for a stage that never completed.
				StartTicks = DateTime.MaxValue.Ticks;
				EndTicks = DateTime.MinValue.Ticks;
				Completed = false;
				Name = name;
				}

			public int Time
				{
				get {
					// Example: a start at tick 1,000,000 and an end at 26,000,000 differ by
					// 25,000,000 ticks, which gives 2500 ms at 10,000 ticks per millisecond. The
					// int cast drops any fraction.
					return ((EndTicks < StartTicks) ? -1 : (int) (new TimeSpan(EndTicks-StartTicks)).TotalMilliseconds);
					}
				}
			}

		class TaskList : Dictionary<string, Task>
			{
			readonly object lockObj = new object();

			public void Start(string name)
				{
				lock (lockObj)
					{
					Task task = null;
					// An existing stage is left alone, so a repeated Start keeps the first start
					// time.
					if (!TryGetValue(name, out task))
						{
						task = new Task(name);
						base[name] = task;
						task.StartTicks = DateTime.Now.Ticks;
						}
					}
				}

			/// <summary>
			/// Takes no lockObj; the watcher calls it only while holding instanceLock. An unknown
			/// name is ignored, and a completed stage keeps its first end time.
			/// </summary>
			public void Complete(string name)
				{
				Task task = null;
				if (TryGetValue(name, out task))
					{
					if (!task.Completed)
						{
						task.EndTicks = DateTime.Now.Ticks;
						task.Completed = true;
						}
					}
				}
			}

		#endregion

		// members
		Dictionary<string, TaskList> transactions = null;
		bool isEnabled = false;
		bool bDebug = false;
		/// <summary>
		/// Maps a host to text appended to QUEUE stage names. It stays null until
		/// InitRemotingOffset is called.
		/// </summary>
		Dictionary<string, string> ROffSets = null;

		#region private methods

		private TransactionPerformanceWatcher()
			{
			// transactions stays null when disabled. Every recording path checks isEnabled first,
			// and ToCSVFile also checks for null.
			isEnabled = Collection.RTSIniManagement.SelvaraFlagStartsWith("FipayEps_PerformanceWatcherEnabled", "Y");
			if (isEnabled)
				{
				transactions = new Dictionary<string, TaskList>();
				bDebug = Collection.RTSIniManagement.SelvaraFlagContains("FipayEps_PerformanceWatcherEnabled", "DEBUG");
				}
			}

		/// <summary>
		/// Example with cmd 150: "queue:HOSTA" becomes "QUEUE150:HOSTA". If ROffSets maps "HOSTA"
		/// to "R1", it becomes "QUEUE150QUEUER1" instead. Names without a colon past position 0, or
		/// not starting with QUEUE, are only upper-cased.
		/// </summary>
		private string GetTaskName(string name, int cmd)
			{
			int pt = name.IndexOf(':');
			if(name.ToUpper().StartsWith("QUEUE") && pt > 0)
				{
				string host = name.Length > pt ? name.Substring(pt+1) : "";
				if (ROffSets != null && ROffSets.ContainsKey(host))
					name = "QUEUE" + cmd + name.Substring(0, name.IndexOf(':')) + ROffSets[host];
				else
					name = "QUEUE" + cmd + name.Substring(name.IndexOf(':'));
				}
			return name.ToUpper();
			}
		#endregion

		#region public methods

		public bool Enabled
			{
			get {
				return isEnabled;
				}
			}

		public void Start(string name, byte[] data)
			{
			// The trace line is written whenever performance tracing is on, even while the watcher
			// is disabled. Only non-empty data is decoded and recorded.
			if (DebugTrace.PerformanceTraceEnabled && data != null && name.ToUpper().StartsWith("QUEUE"))
				{
				BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, "DBG-Enqueue(" + name + "):" + BaseRout.TDATA_Encode(BaseRout.GetString(data)));
				}
			if (isEnabled && data != null && data.Length > 0)
				{
				Start(name, BaseRout.GetString(data));
				}
			}

		public void Start(string name, string request)
			{
			if (isEnabled)
				{
				var hash = new SELVARA.Collection.HashtableFIPay(); 
				hash.FipayDecode(request);
				Start(name, hash.GetInt(FIPAY_ENUM.IxCmd),
							hash.GetInt(FIPAY_ENUM.IxStoreNumber),
							hash.GetInt(FIPAY_ENUM.IxTerminalNumber),
							hash.GetString(FIPAY_ENUM.IxInvoice));
				}
			}

		public void Start(string name, HashtableFIPay req_hash)
			{
			if (isEnabled)
				{
				Start(name, req_hash.GetInt(FIPAY_ENUM.IxCmd),
							req_hash.GetInt(FIPAY_ENUM.IxStoreNumber),
							req_hash.GetInt(FIPAY_ENUM.IxTerminalNumber),
							req_hash.GetString(FIPAY_ENUM.IxInvoice));
				}
			}

		private void Start(string name, int cmd, int store, int terminal, string invoice)
			{
			// Only commands above 99 with positive store and terminal numbers and a non-empty
			// invoice are tracked. Anything else is dropped without logging.
			if (isEnabled
				&& cmd > 99
				&& store > 0 && terminal > 0
				&& !String.IsNullOrEmpty(invoice)
				)
				{
				TaskList list = null;
				lock(instanceLock)
					{
					// Example: store 12, terminal 3 and invoice "A100" give the key "12/3/A100".
					// Nothing in this class removes entries.
					string key = store + "/" + terminal + "/" + invoice;
					if (!transactions.TryGetValue(key, out list))
						{
						list = new TaskList();
						transactions[key] = list;
						}
					name = GetTaskName(name, cmd);
					list.Start(name);
					if (bDebug)
						BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "Transaction Performance Watcher " + key + "(" + name + ") start");
					}
				}
			}

		public void InitRemotingOffset(Dictionary<string, string> ro)
			{
			ROffSets = ro;
			}

		public void Complete(string name, byte[] data)
			{
			if (DebugTrace.PerformanceTraceEnabled && data != null && name.ToUpper().StartsWith("QUEUE"))
				{
				BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, "DBG-Dequeue(" + name + "):" + BaseRout.TDATA_Encode(BaseRout.GetString(data)));
				}
			if (isEnabled && data != null && data.Length > 0)
				{
				Complete(name, BaseRout.GetString(data));
				}
			}

		public void Complete(string name, string response)
			{
			if (isEnabled)
				{
				var hash = new SELVARA.Collection.HashtableFIPay(); 
				hash.FipayDecode(response);
				// Keys come from the response, so it must carry the request's store, terminal and
				// invoice. Otherwise the stage is not found and keeps a Time of -1.
				Complete(name, hash.GetInt(FIPAY_ENUM.IxCmd),
							hash.GetInt(FIPAY_ENUM.IxStoreNumber),
							hash.GetInt(FIPAY_ENUM.IxTerminalNumber),
							hash.GetString(FIPAY_ENUM.IxInvoice));
				}
			}

		public void Complete(string name, HashtableFIPay req_hash)
			{
			if (isEnabled)
				{
				Complete(name, req_hash.GetInt(FIPAY_ENUM.IxCmd),
							req_hash.GetInt(FIPAY_ENUM.IxStoreNumber),
							req_hash.GetInt(FIPAY_ENUM.IxTerminalNumber),
							req_hash.GetString(FIPAY_ENUM.IxInvoice));
				}
			}

		private void Complete(string name, int cmd, int store, int terminal, string invoice)
			{
			if (isEnabled
				&& cmd > 99
				&& store > 0 && terminal > 0
				&& !String.IsNullOrEmpty(invoice)
				)
				{
				TaskList list = null;
				lock(instanceLock)
					{
					string key = store + "/" + terminal + "/" + invoice;
					if (transactions.TryGetValue(key, out list))
						{
						name = GetTaskName(name, cmd);
						list.Complete(name);
						if (bDebug)
							{
							string status = "complete";
							BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "Transaction Performance Watcher " + key + "(" + name + ") " + status);
							}
						}
					else if (bDebug)
						BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "Transaction Performance Watcher " + key + "(" + name + ") complete: key not found");
					}
				}
			}

		/// <summary>
		/// Columns are stage names in order of first appearance across transactions. A cell is
		/// empty when a transaction lacks that stage and -1 when the stage never completed.
		/// LockWatcher.ToString(true) calls this method.
		/// </summary>
		public void ToCSVFile()
			{
			if (isEnabled && transactions != null && transactions.Count > 0)
				{
				lock(instanceLock)
					{
					var Titles = new List<string>();

					var csv = new StringBuilder();
					csv.Append("Transaction,");

					foreach (TransactionPerformanceWatcher.TaskList list in transactions.Values)
						{
						foreach (string name in list.Keys)
							{
							if(!Titles.Contains(name))
								{
								Titles.Add(name);
								csv.Append(name);
								csv.Append(",");
								}
							}
						}
					csv.AppendLine();

					foreach (string transaction in transactions.Keys)
						{
						csv.Append(transaction);
						csv.Append(',');
						foreach (string name in Titles)
							{
							if (transactions[transaction].ContainsKey(name))
								{
								csv.Append(transactions[transaction][name].Time);
								}
							csv.Append(',');
							}
						csv.AppendLine();
						}
					BaseRout.FileFromText(@"logs\PerformanceWatcher_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".csv", csv.ToString());
					}
				}
			}
		#endregion
		}
}
