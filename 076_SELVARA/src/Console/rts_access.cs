/*
 * Wraps the native rts_interface library through P/Invoke and adds managed logic on top: pipe
 * setup, node connect and disconnect, message send and read (store and smroute variants),
 * parameter reads and writes through rts_parm, per-node statistics counters and fixed-layout
 * shared-memory slots. Constructing an instance marks it comm module or not, stores it in the
 * static cRTS and checks the native version; initPipe then fills g_module and apix, which
 * SendMessage and rts_config_msw depend on. rts_parms polls every parameter of every node and
 * records which nodes changed, keeping caller-owned arrays in step. Statistics go through the
 * DoStatAction overloads; timeout additions also feed the rolling dictionary that
 * KeepStatsUpToDate pushes to the native side on a fixed interval under a shared lock.
 * get_all_nodes turns a text expression with NOT/AND/OR, wildcards and underscore groups into a
 * sorted map of node ids to indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;


namespace SELVARA.Console
{
	/// <summary>
	/// Statistics, shared-memory, rts_parms and version helpers are static; pipe, messaging,
	/// parameter and node-selection wrappers need an instance.
	/// </summary>
	public class rts_access
	{
		/// <summary>
		/// Written by rts_config_msw in initPipe through its ref argument; stays 0 until then.
		/// </summary>
		public int                         apix = 0;
		/// <summary>
		/// Set by every constructor call, so it always refers to the most recently constructed
		/// instance.
		/// </summary>
		static public rts_access cRTS = null;

		/// <summary>
		/// Passed by ref to rts_config_shared and rts_reconfig_shared, so the native side can read
		/// the constructor's rts_isCommModule and write back the other sizes.
		/// </summary>
		public RTS_SHARED_MEM config_values = new RTS_SHARED_MEM();
    
		/// <summary>
		/// StringBuilder arguments are marshalled as ANSI strings; initPipe passes module_name as
		/// an empty 200-capacity buffer for the native side to fill.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_init_pipe([MarshalAs(UnmanagedType.LPStr)] StringBuilder program_name,
											[MarshalAs(UnmanagedType.LPStr)] StringBuilder module_name);
		/// <summary>
		/// The ref id is how initPipe receives apix.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_config_msw(ref Int32 id, 
											[MarshalAs(UnmanagedType.LPStr)] StringBuilder cparms);
		/// <summary>
		/// Both shared-memory calls take the whole struct by ref, so its field order must match
		/// RTS_SHARED_MEM below.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_config_shared(ref RTS_SHARED_MEM cparms);
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_reconfig_shared(ref RTS_SHARED_MEM cparms);

		/// <summary>
		/// One entry point for all parameters: isGet 1 reads and 0 writes, integer values travel
		/// through the return value or nvalue, string values through pnValue, and lix selects the
		/// node row.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_parm(Int32 isGet, Int32 enumParm, Int32 lix, Int32 nvalue, 
			[MarshalAs(UnmanagedType.LPStr)] StringBuilder pnValue);
		/// <summary>
		/// Returns a node index, negative when the id is unknown; callers treat any value below 0
		/// as not found.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_find_locid([MarshalAs(UnmanagedType.LPStr)] StringBuilder pnValue);
    
		/// <summary>
		/// Both node calls receive the index from rts_find_locid plus the id text.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_disconnect_node(Int32 node_ix, [MarshalAs(UnmanagedType.LPStr)] StringBuilder NodeId);
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_connect_node(Int32 node_ix, [MarshalAs(UnmanagedType.LPStr)] StringBuilder NodeId);

		/// <summary>
		/// Result is returned as-is by Count.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_status_pipe();
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_close_pipe();
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_system([MarshalAs(UnmanagedType.LPStr)] StringBuilder sysCommand);


	// rts_send_message 
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_send_message_store([MarshalAs(UnmanagedType.LPStr)] StringBuilder NodeId, 
																				byte[] Data, Int32 length, Int32 mode);

		/// <summary>
		/// Returns nonzero when a message was taken; Data must be pre-sized by the caller (2000
		/// bytes in ReadMessage) and length reports how much of it was filled.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_read_message_store([MarshalAs(UnmanagedType.LPStr)] StringBuilder NodeId, ref Int32 PacketType, byte[] Data, ref Int32 length,
							ref Int32 ret_code, ref Int32 node_ix);
		/// <summary>
		/// Same as the store read, plus two output buffers for the routing names that
		/// SmrouteReadMessage returns.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_read_message_smroute([MarshalAs(UnmanagedType.LPStr)] StringBuilder NodeId, ref Int32 PacketType, 
																						byte[] Data, ref Int32 length, ref Int32 ret_code, ref Int32 node_ix,
																						[MarshalAs(UnmanagedType.LPStr)] StringBuilder toAppServer, 
																						[MarshalAs(UnmanagedType.LPStr)] StringBuilder toCommServer);
		/// <summary>
		/// The send counterpart takes the packet type, target index and both routing names by
		/// value.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		static extern Int32 rts_send_message_smroute([MarshalAs(UnmanagedType.LPStr)] StringBuilder NodeId, 
															Int32 PacketType, byte[] Data, Int32 length, Int32 ret_code, Int32 node_ix,
															[MarshalAs(UnmanagedType.LPStr)] StringBuilder toAppServer, 
															[MarshalAs(UnmanagedType.LPStr)] StringBuilder toCommServer);

		/// <summary>
		/// Public so callers can reach it directly as well as through Set_As_SmRoute.
		/// </summary>
		[DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 set_as_smroute([MarshalAs(UnmanagedType.LPStr)] StringBuilder appname);

		/// <summary>
		/// True until the first rts_parms pass completes; while true every node is reported, so the
		/// first pass fills every row of the caller's arrays.
		/// </summary>
		static public bool	is_first_rts_parms_unbuffered = true;
	
		static public void LoadRecords()
		{
		}
		static public void activate_update_all_records_disk()
		{

		}
		static public void activate_add_new_records(String[] allRecords)
		{
		}

		/// <summary>
		/// Reads each enumParm field for nodes 0..max_defined_nodes-1 and compares with
		/// allFields[j]; changed rows are replaced and their indexes packed from 0 into
		/// allChangedFields_ix. changedFields is never cleared here, so a node once flagged is
		/// reported on every later call until the caller resets it. allChangedFields_ix needs room
		/// for max_defined_nodes entries, and each allFields row must have enumParm.Length slots.
		/// Returns true when at least one node was reported.
		/// </summary>
		public  static bool rts_parms(int max_defined_nodes, List<string[]> allFields, int[] enumParm, 
							bool[] changedFields, int[] allChangedFields_ix)
		{
			bool 		is_changed  = false;
			// Reused for every node that is skipped; safe because each k overwrites its slot
			// before the row is stored.
			string[]	newParms    = new string[enumParm.Length];
			// One 1024-capacity buffer serves every string read in the pass.
			StringBuilder 	pnValue 		= new StringBuilder(1024);
			// Fields numbered above ALL_STRINGS are string-valued; the rest are taken from
			// rts_parm's return value.
			int			offsetToString	= (int)ERTS_PARMS.ALL_STRINGS;
			byte[]		data			= new byte[100];
			bool		is_update = true;
			// i counts reported nodes and only advances when a node is stored, so
			// allChangedFields_ix stays packed with no gaps.
			for (int i = 0, j = 0; j < max_defined_nodes; j++)
			{
				// Runs at j = 0, 50, 100, ..., so a 120-node pass makes three calls, the same call
				// KeepStatsUpToDate makes between its passes.
				if ((j % 50) == 0)
					BaseRout.ProcessMessageAndSleep(1);

				for (int k = 0; k < enumParm.Length; k++)
				{
					// Reset per field, so after the k loop it only tells whether the last field
					// differed; changedFields[j] is what remembers a change in any field.
					is_update = false;
					// Empties the shared buffer so each read starts from an empty string instead
					// of the previous field's text.
					pnValue.Remove(0, pnValue.Length);
					int ret2 = rts_parm(1, enumParm[k], j, 0, pnValue);

					// Example: COMM_STATUS_BRANCH_TABLE (9) is stored as the return value in text,
					// such as "1", while ID_BRANCH_TABLE (after ALL_STRINGS) is stored as the
					// buffer text; ALL_STRINGS itself is not greater than the offset and is read
					// as an integer.
					if (enumParm[k] > offsetToString)
					{
						newParms[k] = pnValue.ToString();

						// A null slot always counts as a change, so an empty row is filled on its
						// first pass.
						if (	(allFields[j][k] == null) ||
								(pnValue.ToString() != allFields[j][k]))
						{
							is_update = true;
						}
					} // if
					else
					{
						newParms[k] = ret2.ToString();

						if (	(allFields[j][k] == null) ||
								(ret2.ToString() != allFields[j][k]))
						{
							is_update = true;
						}
					} // else
	

					if (is_update == true)
					{
						changedFields[j] = true;
						is_changed = true;
					}
				} // for k

				// A node is skipped only when nothing changed, it was not already flagged and the
				// first pass is over.
				if ((is_update == false) &&
					(changedFields[j] == false) && 
					(is_first_rts_parms_unbuffered == false))
				{
					continue;
				}

				changedFields[j] = true;
				is_changed = true;
				// Post-increment: the first reported node goes to slot 0, the next to slot 1, and
				// so on.
				allChangedFields_ix[i++] = j;

				if (changedFields[j] == true)
				{
					// With the new array (newParms), we have a list that will be used later (remember that the 
					// newarray may not last as long [especially if it is to be moved to a PMT container]).
					//		else we need to reset the "data" length. We re-create it this way
					//		so that we are guaranteed of having the correct length.

					allFields[j] = newParms;
					// allFields[j] now holds the old array reference; without a fresh array,
					// writing the next node's values would alter node j's stored row.
					newParms     = new string[enumParm.Length];
	
				} // if
			} // for j

			// From here on only nodes with differences, or still flagged, are reported.
			is_first_rts_parms_unbuffered = false;
			return is_changed;
		} // bool rts_parms

		/// <summary>
		/// Keyed by node index; filled by IncrementRollingTotal when DoStatAction handles
		/// AddToTotalTimedOutTrans, and read by KeepStatsUpToDate.
		/// </summary>
		static public Dictionary<int, NodeHistoryOfOccurences> timedOutInLastXMin = new Dictionary<Int32, NodeHistoryOfOccurences>();
		/// <summary>
		/// This class only reads it, in KeepStatsUpToDate.
		/// </summary>
		static public Dictionary<int, NodeHistoryOfOccurences> slowRespInLastXMin = new Dictionary<Int32, NodeHistoryOfOccurences>();
		/// <summary>
		/// Guards timedOutInLastXMin between the adder in DoStatAction and the enumeration in
		/// KeepStatsUpToDate.
		/// </summary>
		static public object timeOutInLastXMinLock = new object();
		static public object slowRespInLastXMinLock = new object();

		#region DoStatAction

		/// <summary>
		/// The first occurrence for a node creates its history with the given count; later ones add
		/// to it. Callers hold the matching lock because KeepStatsUpToDate enumerates the same
		/// dictionary.
		/// </summary>
		public static void IncrementRollingTotal(ref Dictionary<int, NodeHistoryOfOccurences> rollingTotal
                                                , Int32 iNodeIndex
												, Int32 iOccurences)
		{
			if (rollingTotal.ContainsKey(iNodeIndex))
				rollingTotal[iNodeIndex].IncrementCount(iOccurences);
			else
				rollingTotal.Add(iNodeIndex, new NodeHistoryOfOccurences(iOccurences));
		}
		
        /// <summary>
        /// Read-only overload: each getter's UInt32 is cast to Int32, so in the default unchecked
        /// context 3000000000 comes back as -1294967296. A negative index or an action not listed
        /// here returns 0 without a native call, which a caller cannot tell apart from a zero
        /// counter.
        /// </summary>
        public static Int32 DoStatAction(STATS_ACTIONS action, Int32 iNodeIndex)
		{
			if (iNodeIndex < 0) return 0;

			Int32 iRet = 0;

			switch (action)
			{
				
				case STATS_ACTIONS.GetBankDownDeclinedTrans			:
						iRet = (Int32)GetBankDownDeclinedTrans(iNodeIndex);
						break;
					
				case STATS_ACTIONS.GetBankDownApprovedTrans			:
						iRet = (Int32)GetBankDownApprovedTrans(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalBankDownTrans			:
						iRet = (Int32)GetTotalBankDownTrans(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalSentTrans				:
						iRet = (Int32)GetTotalSentTrans(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalTimedOutTrans			:
						iRet = (Int32)GetTotalTimedOutTrans(iNodeIndex);
						break;

				case STATS_ACTIONS.GetTotalLateRespTrans			:
						iRet = (Int32)GetTotalLateRespTrans(iNodeIndex);
						break;

				case STATS_ACTIONS.GetTotalReceivedTrans			:
						iRet = (Int32)GetTotalReceivedTrans(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalAuthReceived				:
						iRet = (Int32)GetTotalAuthReceived(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalAuthSent					:
						iRet = (Int32)GetTotalAuthSent(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalResponseTime				:
						iRet = (Int32)GetTotalResponseTime(iNodeIndex);
						break;

				case STATS_ACTIONS.GetAverageResponseTime			:
						iRet = (Int32)GetAverageResponseTime(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetDroppedTrans					:
						iRet = (Int32)GetDroppedTrans(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTotalErrorRespTrans			:
						iRet = (Int32)GetTotalErrorRespTrans(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetTimeOfLastUpdate				:
						iRet = (Int32)GetTimeOfLastUpdate(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetMonitorResetTime				:
						iRet = (Int32)GetMonitorResetTime(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetLastTransactionTime			:
						iRet = (Int32)GetLastTransactionTime(iNodeIndex);
						break;
				
				case STATS_ACTIONS.GetLastTransactionStan			:
						iRet = GetLastTransactionStan(iNodeIndex);
						break;
				
				case STATS_ACTIONS.ResetMonitorStats				:
						iRet = ResetMonitorStats(iNodeIndex);
						break;
					
				case STATS_ACTIONS.QuietResetMonitorStats			:
						iRet = QuietResetMonitorStats(iNodeIndex);
						break;
					
			} // switch (action)

			return iRet;
		} // int DoStatAction

		/// <summary>
		/// Set and add overload for Int32 values. Overloads are chosen by argument types, so an
		/// action that belongs to another overload (for example SetMonitorResetTime with an Int32
		/// argument) lands here, matches no case and returns 0.
		/// </summary>
		public static Int32 DoStatAction(STATS_ACTIONS action, Int32 iNodeIndex, Int32 param)
		{
			if (iNodeIndex < 0) return 0;

			Int32 iRet = 0;
			
			switch (action)
			{
				case STATS_ACTIONS.SetTotalLateRespTrans			:
						iRet = SetTotalLateRespTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.SetTotalReceivedTrans			:
						iRet = SetTotalReceivedTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.SetTotalAuthReceived				:
						iRet = SetTotalAuthReceived(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.SetTotalAuthSent					:
						iRet = SetTotalAuthSent(iNodeIndex, param);
						break;

				case STATS_ACTIONS.AddToBankDownDeclined			:
						iRet = AddToBankDownDeclined(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToBankDownApproved			:
						iRet = AddToBankDownApproved(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToTotalSentTrans				:
						iRet = AddToTotalSentTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToTotalTimedOutTrans			:
					iRet = AddToTotalTimedOutTrans(iNodeIndex, param);

					// KeepStatsUpToDate runs a foreach over this dictionary under the same lock;
					// adding a key during that enumeration would throw InvalidOperationException.
					lock (timeOutInLastXMinLock)
					{
						IncrementRollingTotal(ref timedOutInLastXMin, iNodeIndex, param);
					}
					break;
						
				case STATS_ACTIONS.AddToTotalLateRespTrans			:
						iRet = AddToTotalLateRespTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToTotalReceivedTrans			:
						iRet = AddToTotalReceivedTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToTotalAuthReceivedTrans		:
						iRet = AddToTotalAuthReceivedTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToTotalAuthSentTrans			:
						iRet = AddToTotalAuthSentTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.AddToTotalErrorRespTrans			:
						iRet = AddToTotalErrorRespTrans(iNodeIndex, param);
						break;

				case STATS_ACTIONS.SetBankDownDeclined				:
						iRet = SetBankDownDeclined(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.SetBankDownApproved				:
						iRet = SetBankDownApproved(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.SetTotalSentTrans				:
						iRet = SetTotalSentTrans(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.SetTotalTimedOutTrans				:
						iRet = SetTotalTimedOutTrans(iNodeIndex, param);
						break;

			} // switch (action)

			return iRet;
		} // int DoStatAction

		/// <summary>
		/// Overload for UInt32 values such as times and durations; HasStatsChanged and
		/// HasMonitorReset take the last time the caller checked and return the native answer.
		/// </summary>
		public static Int32 DoStatAction(STATS_ACTIONS action, Int32 iNodeIndex, UInt32 param)
		{
			if (iNodeIndex < 0) return 0;

			Int32 iRet = 0;

			switch (action)
			{
					
				case STATS_ACTIONS.SetMonitorResetTime				:
						iRet = SetMonitorResetTime(iNodeIndex, param);
						break;
				
				case STATS_ACTIONS.AddToTotalResponseTime			:
						iRet = AddToTotalResponseTime(iNodeIndex, param);
						break;
				
				case STATS_ACTIONS.SetTotalResponseTime				:
						iRet = SetTotalResponseTime(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.HasStatsChanged					:
						iRet = HasStatsChanged(iNodeIndex, param);
						break;
					
				case STATS_ACTIONS.HasMonitorReset					:
						iRet = HasMonitorReset(iNodeIndex, param);
						break;
					
			} // switch (action)

			return iRet;
		} // int DoStatAction

		/// <summary>
		/// Only SetLastTransaction is handled: param1 is the transaction time and param2 the stan.
		/// </summary>
		public static Int32 DoStatAction(STATS_ACTIONS action, Int32 iNodeIndex, UInt32 param1, Int32 param2)
		{
			if (iNodeIndex < 0) return 0;

			Int32 iRet = 0;

			switch (action)
			{

				case STATS_ACTIONS.SetLastTransaction			:
						iRet = SetLastTransaction(iNodeIndex, param1, param2);
						break;
					
					
			} // switch (action)

			return iRet;
		} // int DoStatAction

		/// <summary>
		/// Receives a count and the span it covers; KeepStatsUpToDate calls this with
		/// GetCurrentTotal(ROLLING_STATS_TIMESPAN) and ROLLING_STATS_TIMESPAN.
		/// </summary>
		public static Int32 DoStatAction(STATS_ACTIONS action, Int32 iNodeIndex, Int32 param1, Int32 param2)
		{
			if (iNodeIndex < 0) return 0;

			Int32 iRet = 0;
			
			switch (action)
			{
				case STATS_ACTIONS.SetTotalTimedOutTransInXMin	:
						iRet = SetTotalTimedOutTransInXMin(iNodeIndex, param1, param2);
						break;
				case STATS_ACTIONS.SetTotalSlowRespInXMin	:
						iRet = SetTotalSlowRespInXMin(iNodeIndex, param1, param2);
						break;
			} // switch (action)

			return iRet;
		} // int DoStatAction

		/// <summary>
		/// The ref arguments are written by the native getter, so the caller gets the span and last
		/// update time through them and the count as the return value.
		/// </summary>
		public static Int32 DoStatAction(STATS_ACTIONS action, Int32 iNodeIndex, ref Int32 param1, ref UInt32 param2)
		{
			if (iNodeIndex < 0) return 0;

			Int32 iRet = 0;

			switch (action)
			{
				case STATS_ACTIONS.GetTotalTimedOutTransInXMin:
						iRet = GetTotalTimedOutTransInXMin(iNodeIndex, ref param1, ref param2);
						break;
				case STATS_ACTIONS.GetTotalSlowRespInXMin:
						iRet = GetTotalSlowRespInXMin(iNodeIndex, ref param1, ref param2);
						break;
			} // switch (action)

			return iRet;
		} // int DoStatAction
		#endregion
		#region Stats
		public static Int32 SLOW_RESP_THRESHOLD = 10; /* in seconds */
		/// <summary>
		/// Passed both to GetCurrentTotal and as the span sent to the native setters, so the two
		/// always agree.
		/// </summary>
		public static Int32 ROLLING_STATS_TIMESPAN = 10; /* number of iterations of the underlying thread that we use to measure the number of slow responses or timeouts  */
		/// <summary>
		/// Sleep between passes of KeepStatsUpToDate, 5000 ms by default.
		/// </summary>
		public static Int32 ROLLING_STATS_REFRESH_INTERVAL = 5000; /* in miliseconds */

		/// <summary>
		/// Never returns: each pass sleeps, then pushes the slow-response totals and then the
		/// timeout totals for every recorded node. Any exception is logged and the loop simply
		/// starts the next pass, so one failing node stops the rest of that pass only.
		/// </summary>
		public static void KeepStatsUpToDate()
		{
			while (true)
			{
				try
				{
					// give other threads a chance to work
					BaseRout.ProcessMessageAndSleep(ROLLING_STATS_REFRESH_INTERVAL);

					#region slowResp
					//update slow resp
					if (slowRespInLastXMin != null)
					{
						// The lock is held for the whole loop, native calls included, so
						// DoStatAction's timeout additions wait until the pass ends.
						lock (slowRespInLastXMinLock)
						{
							foreach (Int32 nodeIndex in slowRespInLastXMin.Keys)
							{
								// Null entries are skipped rather than sent as zero.
								if (slowRespInLastXMin[nodeIndex] != null)
									DoStatAction(STATS_ACTIONS.SetTotalSlowRespInXMin, nodeIndex, slowRespInLastXMin[nodeIndex].GetCurrentTotal(ROLLING_STATS_TIMESPAN), ROLLING_STATS_TIMESPAN);
							}
						}
					}
					#endregion
					#region timeout
					//update timeout
					if (timedOutInLastXMin != null)
					{
						lock (timeOutInLastXMinLock)
						{
							// Same push as above, sending totals to the timed-out counters with
							// SetTotalTimedOutTransInXMin.
							foreach (Int32 nodeIndex in timedOutInLastXMin.Keys)
							{
								if (timedOutInLastXMin[nodeIndex] != null)
									DoStatAction(STATS_ACTIONS.SetTotalTimedOutTransInXMin, nodeIndex, timedOutInLastXMin[nodeIndex].GetCurrentTotal(ROLLING_STATS_TIMESPAN), ROLLING_STATS_TIMESPAN);
							}
						}
					}
					#endregion
				}
				catch (Exception ex)
				{
					// Logged and swallowed so the loop keeps running.
					BaseRout.LogException(ex, "Updating statistics to RTS SM failed. Please investigate.\n" + ex.ToString());
				}
			}
		}


		#endregion
		#region IMPORTED from ApplWin and RTS Monitor


		/// <summary>
		/// Empty until initPipe copies in the module name from the native side; SendMessage writes
		/// this value as the node's default comm.
		/// </summary>
		public string			g_module = "";

		/// <summary>
		/// Must run before instance calls: it records isCommModule as 1 or 0 in config_values,
		/// publishes this instance in cRTS and checks the native version, which calls
		/// BaseRout.Abend on a mismatch.
		/// </summary>
		public rts_access(bool isCommModule)
		{
			config_values.rts_isCommModule = isCommModule? 1:0;
			cRTS 						   = this; // kind of a singleton class
			CheckVersion();
		}
        /// <summary>
        /// Minimum native version accepted by the parameterless CheckVersion; public and static, so
        /// it can be changed before the first instance is built.
        /// </summary>
        public static int RTS_INTERFACE_VERSION = 101;
		static public void CheckVersion()
		{
			CheckVersion(RTS_INTERFACE_VERSION);
		}

		/// <summary>
		/// A native version below the required one is logged and ends in Abend code 1023; example:
		/// native 100 against 101 takes that path. Any exception in the check, such as
		/// DllNotFoundException or EntryPointNotFoundException when the library or export cannot be
		/// loaded, is logged and ends in Abend code 1024.
		/// </summary>
		static public void CheckVersion(int rts_interface_version)
		{
			try
			{
				if (VersionNum() < rts_interface_version)
				{
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Incorrect_Version_Secure_DLL, 
											"Incorrect version of RTS_INTERFACE.DLL found (" +
											VersionNum().ToString() +
											" < " + rts_interface_version.ToString() +
											"), please upgrade to latest.\r\n");
					BaseRout.Abend(1023, "Getting out (CheckVersion 1)...");
				}
			} // try
			catch (Exception e)
			{
				BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Error_Checking_On_Secure_DLL, 
										"Incorrect version of RTS_INTERFACE.DLL found, please upgrade to latest.\r\n" + e.Message);
				BaseRout.Abend(1024, "Getting out (CheckVersion 2)...", e);
			} // catch
		} // void checkVersion

		public void getSharedMemory()
		{
            // Sends config_values by ref so the native side can fill the sizes it holds.
            rts_config_shared(ref config_values);
		}
	
		public void getSharedMemory_reactivate()
		{
            // Same exchange through the reconfiguration entry point, refreshing config_values in
            // place.
            rts_reconfig_shared(ref config_values);
		}

		public void close_pipe()
		{
		}

		public void Set_As_SmRoute(string source_appname)
		{
			// Wraps the name in a StringBuilder because set_as_smroute marshals it as an ANSI
			// string.
			StringBuilder appname = new StringBuilder(source_appname);

            set_as_smroute(appname);
		}
		/// <summary>
		/// Sends gModule as the program name and receives the module name in the second buffer;
		/// that name is kept in g_module and then passed with apix to rts_config_msw, so the two
		/// native calls must stay in this order.
		/// </summary>
		public void initPipe(string gModule)
		{
			StringBuilder program_name = new StringBuilder(200);
			StringBuilder module_name  = new StringBuilder(200);

			program_name.Append(gModule);
			
			rts_init_pipe(program_name, module_name);
			
			g_module = module_name.ToString();
			
			rts_config_msw (ref apix, module_name);
		}


		public int Count()
		{
			// Returns whatever the native status call reports, unchanged.
			return rts_status_pipe();
		}


		public int system(String CmdToRun)
		{
			// The command text is copied into a builder only to marshal it as an ANSI string.
			StringBuilder sys2run = new StringBuilder();

			sys2run.Append(CmdToRun);
			return rts_system(sys2run);
		}


		/*
		 * Get connected:
		 *		Get the Comm on that node
		 *		Get the current status, if it is connected, then set it connected.
		 */
		public void connectNode(String nodeId)
		{
			StringBuilder id = new StringBuilder(200);
			int locid;

			id.Append(nodeId);
			// A negative index is treated as unknown and throws. The id is passed as given, not
			// upper-cased as find_locid does.
			locid = rts_find_locid(id);
            if (locid >= 0)
			{
				// Both the index and the id text are passed to the native call.
				rts_connect_node(locid, id);
			}
			else
			{
				throw (new Exception("Node id " + nodeId + " not defined in RTS Memory"));
			}
			return;
		}

		/*
		 * Get disconnected:
		 *		Get the Comm on that node
		 *		Get the current status, if it is not disconnected, then set it to wait till the other
		 *			guy disconnects.
		 */
		public void disconnectNode(String nodeId)
		{
			// Same lookup and same failure rule as connectNode, then the native disconnect call.
			StringBuilder id = new StringBuilder(200);

			int locid;

			id.Append(nodeId);
			locid = rts_find_locid(id);
			if (locid >= 0)
			{
                rts_disconnect_node(locid, id);
			}
			else
			{
				throw (new Exception("Node id " + nodeId + " not defined in RTS Memory"));
			}
			return;
		}

		/// <summary>
		/// Returns -1 for an unknown node. For a known node it first marks the node C_CONNECTED and
		/// sets its default comm to g_module, even when Data is empty, then returns 0 for empty
		/// data or the native send result otherwise.
		/// </summary>
		public int SendMessage(String nodeId, String Data)
		{
			StringBuilder nId = new StringBuilder(200);
			int ix_send;

			nId.Append(nodeId);

			// find_locid upper-cases the id for the lookup, while nId keeps the caller's casing
			// for the send.
			ix_send = find_locid(nodeId);

			if (ix_send < 0)
			{
				return -1;
			} // if (valid_dest == false)

			setParm(ERTS_PARMS.COMM_STATUS_BRANCH_TABLE, ix_send, (Int32)ERTS_COMM_STATUS.C_CONNECTED);
			setParm(ERTS_PARMS.DEFCOMM_BRANCH_TABLE, ix_send, g_module);
			
			if (Data.Length > 0)
			{
                return rts_send_message_store(nId, BaseRout.GetBytes(Data), Data.Length, 0);
            }
			else
				return 0;
		}


		/// <summary>
		/// Returns false and leaves nodeId and Data unchanged when no message was read; PacketType,
		/// ret_code and node_ix go straight to the native call, so they may change either way.
		/// </summary>
		public bool ReadMessage(ref String nodeId, ref String Data, ref Int32 PacketType, ref Int32 ret_code, ref Int32 node_ix)
		{
			Int32				rlen = 0;
			// Fixed 2000-byte receive buffer; rlen tells how many bytes of it form the message.
			byte[]				databuf = new byte[2000];
			StringBuilder		nct_cid = new StringBuilder(200);

			Int32 inbound		= rts_read_message_store(nct_cid, ref PacketType, databuf, ref rlen, ref ret_code, ref node_ix);

			if (inbound != 0)
			{
				nodeId = nct_cid.ToString();

				Data   = BaseRout.GetString(databuf, 0, rlen);
			} // if (inbound != 0)
			return (inbound != 0) ? true : false;
		}


		/// <summary>
		/// Unlike SendMessage, an unknown node throws and empty data returns -2; no parameters are
		/// changed before sending, and ret_code is always sent as 0.
		/// </summary>
		public int SmrouteSendMessage(String nodeId, int RTS_NCB_COMMANDS_CMD, byte[] Data, String AppServer, String CommServer)
		{
			StringBuilder  nId			= new StringBuilder(200);
			nId.Append(nodeId);
			StringBuilder	destServer  = new StringBuilder(AppServer);
			StringBuilder	destComm	= new StringBuilder(CommServer);
			int ix_send = find_locid(nodeId);
				
			if (ix_send < 0)
			{
				throw (new Exception("Node id " + nodeId + " not defined in RTS Memory"));
			} // if (validNode = false)

			if (Data.Length > 0)
				return rts_send_message_smroute(nId, RTS_NCB_COMMANDS_CMD, Data, Data.Length, 0, ix_send, destServer, destComm);
			else
				return -2;
		}
		

		/// <summary>
		/// Same contract as ReadMessage, also returning the two routing names when a message
		/// arrives.
		/// </summary>
		public bool SmrouteReadMessage(ref String nodeId, ref String Data, ref Int32 PacketType, 
									ref Int32 ret_code, ref Int32 node_ix, ref String AppServer, 
									ref String CommServer)
		{
			Int32			rlen		= 0;
			byte[]			databuf     = new byte[2000];
			StringBuilder 	nct_cid		= new StringBuilder(200);
			StringBuilder	destServer	= new StringBuilder(200);
			StringBuilder	destComm	= new StringBuilder(200);

			Int32 inbound = rts_read_message_smroute(nct_cid, ref PacketType, databuf, ref rlen, ref ret_code, ref node_ix,
														destServer, destComm);
			if (inbound != 0)
			{
				nodeId		= nct_cid.ToString();
				Data		= BaseRout.GetString(databuf, 0, rlen);
				AppServer	= destServer.ToString();
				CommServer  = destComm.ToString();
			} // if (inbound != 0)
			return (inbound != 0)? true:false;
		}

		/********************************************************************/

		public Int32 getParm(ERTS_PARMS iEnum, Int32 lix)
		{
			// Integer read: the value is rts_parm's return, and the buffer is only there to
			// satisfy the signature.
			StringBuilder pnValue = new StringBuilder(200);

			return rts_parm(1, (Int32)iEnum, lix, 0, pnValue);
		}
		
		/// <summary>
		/// Same read for row 0.
		/// </summary>
		public Int32 getParm(ERTS_PARMS iEnum)
		{
			StringBuilder pnValue = new StringBuilder(200);

			return rts_parm(1, (Int32)iEnum, 0, 0, pnValue);
		}
		

		/// <summary>
		/// String read: the buffer text is returned and the native return value is dropped.
		/// </summary>
		public String getParms(ERTS_PARMS iEnum, Int32 lix)
		{
			StringBuilder pnValue = new StringBuilder(200);

			rts_parm(1, (Int32)iEnum, lix, 0, pnValue);
				
			return pnValue.ToString();
		}
		
		/// <summary>
		/// Same string read for row 0.
		/// </summary>
		public String getParms(ERTS_PARMS iEnum)
		{
			StringBuilder pnValue = new StringBuilder(200);

			rts_parm(1, (Int32)iEnum, 0, 0, pnValue);
				
			return pnValue.ToString();
		}

		/// <summary>
		/// Presets the buffer with a marker text; if the buffer still holds the marker after the
		/// call, the return value is given as text, otherwise the buffer is. Example: an integer
		/// field returning 1 yields "1". Any change to the buffer, even to an empty string, yields
		/// the buffer text.
		/// </summary>
		public String getParmAsString(ERTS_PARMS iEnum, Int32 lix)
		{
			StringBuilder pnValue = new StringBuilder("~!initial&value!~", 200);
			Int32 rc = rts_parm(1, (Int32)iEnum, lix, 0, pnValue);

			if (pnValue.ToString() != "~!initial&value!~")
					return pnValue.ToString();
			else
				return rc.ToString();
		}
 
		/// <summary>
		/// Writes use isGet 0; integer writes pass the value in nvalue and return rts_parm's
		/// result.
		/// </summary>
		public Int32 setParm(ERTS_PARMS iEnum, Int32 lix, Int32 nValue)
		{
			StringBuilder pnValue = new StringBuilder(200);

			return rts_parm(0, (Int32)iEnum, lix, nValue, pnValue);
		}
		
		/// <summary>
		/// Same integer write for row 0.
		/// </summary>
		public Int32 setParm(ERTS_PARMS iEnum, Int32 nValue)
		{
			StringBuilder pnValue = new StringBuilder(200);

			return rts_parm(0, (Int32)iEnum, 0, nValue, pnValue);
		}
		

		/// <summary>
		/// String writes pass the text in the buffer with nvalue 0 and discard the native result.
		/// </summary>
		public void setParm(ERTS_PARMS iEnum, Int32 lix, String nValue)
		{
			StringBuilder pnValue = new StringBuilder(200);

			pnValue.Append(nValue);

			rts_parm(0, (Int32)iEnum, lix, 0, pnValue);
		}
		
		/// <summary>
		/// Same string write for row 0.
		/// </summary>
		public void setParm(ERTS_PARMS iEnum, String nValue)
		{
			StringBuilder pnValue = new StringBuilder(200);

			pnValue.Append(nValue);

			rts_parm(0, (Int32)iEnum, 0, 0, pnValue);
		}
		
		/// <summary>
		/// Lookup is always done on the upper-cased id; a null nodeId throws NullReferenceException
		/// at ToUpper.
		/// </summary>
		public Int32 find_locid(String nodeId)
		{
			StringBuilder tmp   = new StringBuilder(200);

			tmp.Append(nodeId.ToUpper());
			return rts_find_locid(tmp);
		}

		/// <summary>
		/// Starts in add mode with an empty list; onlyValid false keeps unknown plain names, mapped
		/// to their negative index.
		/// </summary>
		public SortedList get_all_nodes(string iNode)
		{
			bool isAdd = true;
			return get_all_nodes(ref isAdd, new SortedList(), iNode, false);
		}

		/// <summary>
		/// Same as above, but with onlyValid true unknown plain names are left out.
		/// </summary>
		public SortedList get_all_nodes(string iNode, bool onlyValid)
		{
			bool isAdd = true;
			return get_all_nodes(ref isAdd, new SortedList(), iNode, onlyValid);
		}

		/*
		 * Please NOTE that isAdd is passed as a ref so that any changes made here are "carried over" 
     * to the caller... Don't ask me why by Microsoft made it this way.
		 * iNode can be seperated by spaces or + or AND or OR or  - 
		 *   it can use * and ? 
		 *   it can also contain underscore groups
		 *
		 * if isAdd is true, then the result is an inclusive list, else it is an exclusive list.
		 */
		public SortedList get_all_nodes(ref bool isAdd, SortedList aList, string iNode, bool onlyValid)
		{
			// When the whole string is a known id it is taken as one token and never split, so an
			// id containing '-' or '+' still matches itself; otherwise '+' and '-' are padded with
			// spaces and the text is split on spaces.
			String[]  nodes;
            if (find_locid(iNode)>=0)
				nodes = new string[] { iNode };
			else
			    nodes = iNode.Replace("+", " + ").Replace("-", " - ").Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			// isAdd carries from token to token, into recursive calls and back to the caller, so a
			// mode set by one token lasts until another operator changes it.
			foreach (string node in nodes)
			{
				string n = node.ToUpper();
				if (n == "")
				{
					continue;
				}
				else if ("NOT" == n  ||  "-" == n )
				{
					// Switches to exclusion for the tokens that follow, until AND, OR or '+'
					// switches back.
					isAdd = false;
					continue;
				}
				else if ("AND" == n  ||  "OR" == n  ||  "+" == n )
				{
					isAdd = true;
					continue;
				}

				// Plain name: in add mode it is stored as name to index, and a repeated name just
				// overwrites its entry; in exclusion mode it is removed if present. Example: "A B
				// - C" adds A and B, then removes C.
				if ( n.IndexOf('_') < 0  && n.IndexOf('?') < 0 && n.IndexOf('*') < 0 )
				{
					Int32 gm = find_locid(n.ToUpper());
		
					if (isAdd)
					{
                        //always add valid nodes, else add all nodes
						if (!onlyValid || gm >= 0) aList[n] = gm;
					}  // if (isAdd) 
					else
					{
						if (aList.Contains(n))
							aList.Remove(n);
					} // else
					continue;
				} // if no underscore and no wild card

				
				// We have a wild cord or Underscores
				Int32 maxn = getParm(ERTS_PARMS.MAX_CHAN);
				for (Int32 i =0; i<maxn; i++)
				{
					string locID = getParms(ERTS_PARMS.ID_BRANCH_TABLE, i);
								
					// Group pattern: the node's BRGROUPS text and the pattern are both upper-cased
					// and split on '_', and the node is taken when BaseRout.ArrayContainsArray
					// accepts them.
					if ( n.IndexOf('_') >= 0 )
					{
						// we have groups. Check whole group string as well as the separate ones and see if they match
						string groupStr = getParms(ERTS_PARMS.BRGROUPS_BRANCH_TABLE_STATS1, i);
						string[] probe_arr = groupStr.ToUpper().Split(new char[] {'_'}, StringSplitOptions.RemoveEmptyEntries);
						string[] test_arr = n.ToUpper().Split(new char[] {'_'}, StringSplitOptions.RemoveEmptyEntries);
									
						if (BaseRout.ArrayContainsArray(probe_arr, test_arr, false))
							get_all_nodes(ref isAdd, aList, locID, onlyValid);
		
							//  also check to see if matches the whole group string
						groupStr = getParms(ERTS_PARMS.DIVDIR_BRANCH_TABLE_STATS, i);
						// Second test: DIVDIR must equal the pattern with underscores removed, so
						// "_EAST_WEST" compares with "EASTWEST"; DIVDIR is not upper-cased here,
						// so only upper-case stored values can match. A node passing both tests is
						// recursed twice, which leaves the same entry.
						if ( groupStr == n.Replace("_", "") )
							get_all_nodes(ref isAdd, aList, locID, onlyValid);
					}
					else  // check for wild cards
					{
						// '?' matches any one character and '*' ends the comparison. The id must
						// be at least as long as the pattern before '*'. Without '*' a longer id
						// still matches, so "AB?" matches both "SOLMEREN" and "ABCD".
						bool match = true;
						for (int j=0; j<n.Length; j++)
						{
							if (j >= locID.Length)
							{
								match = false;
								break;
							}

							if ( n[j] == '?' ) 
								continue;
							else if (  n[j] == '*' )
								break;
							else if ( n[j] != locID[j] )
							{
								match = false;
								break;
							} //else if
						} // for
					
						if (match == true)
							get_all_nodes(ref isAdd, aList, locID, onlyValid);
					} // else


				} // for smnEXISTING

			} 
			// The same list passed in is returned, accumulating across recursive calls; keys are
			// upper-cased ids and values their indexes.
			return aList;
		}

		#endregion
		#region IMPORTED from RTS Monitor

		#region shared memory calls
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 rts_shared_memory_create(Int32 table_ix, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Shared_Memory_Name, Int32 mem_length);
        /// <summary>
        /// Shared_Memory_Read gives this buffer mxRead+10 characters of capacity.
        /// </summary>
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 rts_shared_memory_read(Int32 table_ix, Int32 offset, [MarshalAs(UnmanagedType.LPStr)] StringBuilder result_data, Int32 mxRead);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 rts_shared_memory_write(Int32 table_ix, Int32 offset, [MarshalAs(UnmanagedType.LPStr)] StringBuilder save_data, Int32 mxWrite);
        #endregion

        #region statistics calls
        /// <summary>
        /// CheckVersion compares this against RTS_INTERFACE_VERSION.
        /// </summary>
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 VersionNum();
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalLateRespTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalReceivedTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalAuthReceived(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalAuthSent(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalResponseTime(Int32 iNodeIndex, UInt32 dwTransDuration);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetMonitorResetTime(Int32 iNodeIndex, UInt32 resetTime);
        /// <summary>
        /// The getters return UInt32; DoStatAction casts them to Int32 while GetStatsValue keeps
        /// them unsigned.
        /// </summary>
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetBankDownDeclinedTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetBankDownApprovedTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalBankDownTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalSentTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalTimedOutTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalLateRespTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalReceivedTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalAuthReceived(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalAuthSent(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalResponseTime(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetAverageResponseTime(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetDroppedTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTotalErrorRespTrans(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetTimeOfLastUpdate(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 HasStatsChanged(Int32 iNodeIndex, UInt32 tmLastCheckedTime);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetMonitorResetTime(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 HasMonitorReset(Int32 iNodeIndex, UInt32 tmLastCheckedTime);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetLastTransactionTime(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetLastTransactionStan(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToBankDownDeclined(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToBankDownApproved(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalSentTrans(Int32 iNodeIndex, Int32 iOccurences);
        /// <summary>
        /// Takes a count and the span it covers, as sent by KeepStatsUpToDate.
        /// </summary>
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalTimedOutTransInXMin(Int32 iNodeIndex, Int32 iCount, Int32 iMin);
        /// <summary>
        /// Span and last update time come back through the ref arguments.
        /// </summary>
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetTotalTimedOutTransInXMin(Int32 iNodeIndex, ref Int32 iMin, ref UInt32 uLastUpdate);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalSlowRespInXMin(Int32 iNodeIndex, Int32 iCount, Int32 iMin);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetTotalSlowRespInXMin(Int32 iNodeIndex, ref Int32 iMin, ref UInt32 uLastUpdate);
        /// <summary>
        /// Declared without public, so outside this class the counter is only reachable through
        /// DoStatAction, which also adds the count to timedOutInLastXMin.
        /// </summary>
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 AddToTotalTimedOutTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalLateRespTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalReceivedTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalAuthReceivedTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalAuthSentTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalResponseTime(Int32 iNodeIndex, UInt32 dwTransDuration);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AddToTotalErrorRespTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetLastTransaction(Int32 iNodeIndex, UInt32 transTime, Int32 iStan);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ResetMonitorStats(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 QuietResetMonitorStats(Int32 iNodeIndex);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetBankDownDeclined(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetBankDownApproved(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalSentTrans(Int32 iNodeIndex, Int32 iOccurences);
        [DllImport("rts_interface", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetTotalTimedOutTrans(Int32 iNodeIndex, Int32 iOccurences);
        #endregion
        #region enum

		/// <summary>
		/// Numbered from 0 in declaration order; each DoStatAction overload handles only its own
		/// subset of these, and inserting a member renumbers every member after it.
		/// </summary>
		public enum STATS_ACTIONS : int
		{
			UNDEFINED = 0,
			GetBankDownDeclinedTrans,
			GetBankDownApprovedTrans,
			GetTotalBankDownTrans,
			GetTotalSentTrans,
			GetTotalTimedOutTrans,
			GetTotalLateRespTrans,
			GetTotalReceivedTrans,
			GetTotalAuthReceived,
			GetTotalAuthSent,
			GetTotalResponseTime,
			GetAverageResponseTime,
			GetDroppedTrans,
			GetTotalErrorRespTrans,
			GetTimeOfLastUpdate,
			GetMonitorResetTime,
			GetLastTransactionTime,
			GetLastTransactionStan,
			ResetMonitorStats,
			QuietResetMonitorStats,

			SetTotalLateRespTrans,
			SetTotalReceivedTrans,
			SetTotalAuthReceived,
			SetTotalAuthSent,

			AddToBankDownDeclined,
			AddToBankDownApproved,
			AddToTotalSentTrans,
			AddToTotalTimedOutTrans,
			AddToTotalLateRespTrans,
			AddToTotalReceivedTrans,
			AddToTotalAuthReceivedTrans,
			AddToTotalAuthSentTrans,
			AddToTotalErrorRespTrans,

			SetBankDownDeclined,
			SetBankDownApproved,
			SetTotalSentTrans,
			SetTotalTimedOutTrans,
			SetMonitorResetTime,

			AddToTotalResponseTime,
			SetTotalResponseTime,
			HasStatsChanged,
			HasMonitorReset,
			SetLastTransaction,
			SetTotalTimedOutTransInXMin,
			SetTotalSlowRespInXMin,
			GetTotalTimedOutTransInXMin,
			GetTotalSlowRespInXMin,

			MAX_VAL
		};


		/// <summary>
		/// Used by GetStatsValue; members without a case there return 0, and GetLastReset reads the
		/// monitor reset time.
		/// </summary>
		public enum StatsAPI_Enum : int
		{
			GetBankDownDeclinedTrans = 0,
			GetBankDownApprovedTrans,
			GetTotalBankDownTrans,
			GetTotalSentTrans,
			GetTotalTimedOutTrans,
			GetTotalLateRespTrans,
			GetTotalReceivedTrans,
			GetTotalAuthReceived,
			GetTotalAuthSent,
			GetTotalResponseTime,
			GetAverageResponseTime,
			GetDroppedTrans,
			GetTotalErrorRespTrans,
			GetTimeOfLastUpdate,
			GetMonitorResetTime,
			HasStatsChanged,
			HasMonitorReset,
			GetLastTransactionTime,
			GetLastTransactionStan,
			GetTotalOffline,
			GetLastReset
		} // enum StatsAPI_Enum


		/// <summary>
		/// SendMessage writes C_CONNECTED (1) to the node's COMM_STATUS_BRANCH_TABLE before
		/// sending.
		/// </summary>
		public enum ERTS_COMM_STATUS : int
		{
			C_DISCONNECTED = 0,
			C_CONNECTED,
			C_CALLING,
			C_DISCONNECTING,
			C_MAT_LINE_DOWN
		}
		 
		public enum ERTS_DISPLAY_STATUS : int
		{
			ST_DETAILS = 0,
			ST_OK,
			ST_FAIL,
			ST_TEST,
			ST_SVCL,
			ST_CONF,
			ST_SVOK,
			ST_DSBL
		}
		 
		/// <summary>
		/// S_MAX is set explicitly to 20 rather than following on from S_DEV_NOT_THERE (8).
		/// </summary>
		public enum ERTS_NCB : int
		{
			S_CONNECTS = 0,
			S_ILLEGAL_ACCESS,
			S_CALLS_OUT,
			S_CALLS_IN,
			S_HANGUPS_OUT,
			S_HANGUPS_IN,
			S_INV_DEVICE,
			S_COMM_NOT_THERE,
			S_DEV_NOT_THERE,
			S_MAX = 20
		}
		 
		public enum ERTS_NCB_PACKET_TYPE : int
		{
			/// <summary>
			/// Numbering starts at 1, so 0 is not a packet type.
			/// </summary>
			M_CALL = 1,
			M_CALL_ACPT,
			M_HANGUP,
			M_DATA,
			M_SEND,
			M_STATUS,
			M_DEBUG_ON,
			M_DEBUG_OFF,
			M_MESSAGE,
			M_ERROR,
			M_SHUTDOWN,
			M_ACTIVE,
			M_DATA_TX,
			M_SEND_TX,
			M_CONFIG
		}
		 
		public enum ERTS_NCB_RETCODE : int
		{
			E_NO_ERROR = 0,
			E_DEVICE_NOT_FOUND,
			E_COMM_NOT_FOUND,
			E_APPL_NOT_FOUND,
			E_COMM_CLAIM_VC,
			E_UNSOLICITED,
			E_NO_CHANNELS,
			E_TIMEOUT,
			E_WRITE_ERROR,
			E_SEND_ACK,
			E_SEE_DIAG,
			E_NOBUFFER,
			E_INVSVC,
			E_INVCMD,
			E_INVLEN
		}
		 
		/// <summary>
		/// The numeric value of each member is what rts_parm receives as enumParm, so moving or
		/// inserting a member changes the number sent for every member after it.
		/// </summary>
		public enum ERTS_PARMS : int
		{

			// These need to return an integer, 
			TIME_ZONE_BRANCH_TABLE = 0,
			APPL_IX_BRANCH_TABLE,
			BAUD_BRANCH_TABLE,
			COMPORT_BRANCH_TABLE,
			DEVIX_BRANCH_TABLE,
			ASYNCWORD_BRANCH_TABLE,
			PARITY_BRANCH_TABLE,
			STOPBITS_BRANCH_TABLE,
			ISACTIVE_BRANCH_TABLE,
			COMM_STATUS_BRANCH_TABLE,


			// These need to return a string
			CID_BRANCH_TABLE_STATS1,
			BOARD_BRANCH_TABLE_STATS1,
			TRACE_BRANCH_TABLE_STATS1,
			HIST_REV_BRANCH_TABLE_STATS1,
			FT_ALLOWED_BRANCH_TABLE_STATS1,
			FT_REV_BRANCH_TABLE_STATS1,
			FT_PEAKDEFIX_BRANCH_TABLE_STATS1,
			ALWAYS_ONLINE_BRANCH_TABLE_STATS1,
			PROTO_BRANCH_TABLE_STATS1,
			PROTO_STATE_BRANCH_TABLE_STATS1,
			DEV_SEQ_NUM_BRANCH_TABLE_STATS1,
			HOST_SEQ_NUM_BRANCH_TABLE_STATS1,
			RINFO_BRANCH_TABLE_STATS1,
			SINFO_BRANCH_TABLE_STATS1,

			// These need to return an integer, 
			APIX_BRANCH_TABLE_STATS2,
			APCHANNEL_BRANCH_TABLE_STATS2,
			TCONNECTED_BRANCH_TABLE_STATS2,
			TDISCONNECTED_BRANCH_TABLE_STATS2,
			TLAST_PACKET_BRANCH_TABLE_STATS2,
			NUMCONNECTS_BRANCH_TABLE_STATS2,
			NUMDISCONNECT_BRANCH_TABLE_STATS2,
			NUMPACKETSIN_BRANCH_TABLE_STATS2,
			NUMPACKETSOUT_BRANCH_TABLE_STATS2,

			// This is a String
			STATUS_BRANCH_TABLE_STATS2,

			// This returns an integer
			BLINKSTATUS_BRANCH_TABLE_STATS2,

			// This returns a String
			LAST_CALL_PLACED_BRANCH_TABLE_STATS2,

			// All of these return an integer.
			TIME_PLACED_INTEST_BRANCH_TABLE_STATS3,
			PING_ACTIVE_BRANCH_TABLE_STATS3,
			PING_RESPONSE_TIME_BRANCH_TABLE_STATS3,
			TIME_FAILED_BRANCH_TABLE_STATS3,
			TIME_CONF_BRANCH_TABLE_STATS3,
			LAST_CMDPRC_BRANCH_TABLE_STATS3,
			ISNEW_BRANCH_TABLE_STATS3,
			CRED_REV_BRANCH_TABLE_STATS3,
			USER_REV0_BRANCH_TABLE_STATS3,
			USER_REV1_BRANCH_TABLE_STATS3,
			USER_REV2_BRANCH_TABLE_STATS3,
			USER_REV3_BRANCH_TABLE_STATS3,
			USER_REV4_BRANCH_TABLE_STATS3,
			IMMED_PAGE_BRANCH_TABLE_STATS3,
			LANG_CODE_BRANCH_TABLE_STATS4,
			NUM3201ERRORS_BRANCH_TABLE_STATS4,
			PROVINCE_BRANCH_TABLE_STATS4,
			WAITTILL_BRANCH_TABLE_STATS4,
			FT_PACKET_SYNC_BRANCH_TABLE_STATS4,
			VAROFFS_BRANCH_TABLE_STATS5,
			SUBSTATE_BRANCH_TABLE_STATS5,
			NUMQ_BRANCH_TABLE_STATS5,
			ACTIVEALERT_BRANCH_TABLE_STATS5,
			ALERTSTATE_BRANCH_TABLE_STATS5,
			TIME_EOD_STARTED_BRANCH_TABLE_STATS5,
			PINGROUTERLASTDATA_BRANCH_TABLE_STATS5,
			LASTDATA_BRANCH_TABLE_STATS5,
			ONOTHER_RTS_BRANCH_TABLE_STATS5,

			// returns an Enum, but it looks like we return it as a string
			ONOTHER_RTS_COMM_STATUS_BRANCH_TABLE_STATS5,

			STOP_STOREFTREQ_BRANCH_TABLE_STATS5,
			CCONNECTCOUNT_BRANCH_TABLE_STATS5,
			LASTSENTREQ_BRANCH_TABLE_STATS5,
			LASTSENTCOUNT_BRANCH_TABLE_STATS5,
			DWBANKDOWNDECLINEDTRANS_BRANCH_TABLE_STATS5,
			DWBANKDOWNAPPROVEDTRANS_BRANCH_TABLE_STATS5,
			DWTOTALSENTTRANS_BRANCH_TABLE_STATS5,
			DWTOTALTIMEDOUTTRANS_BRANCH_TABLE_STATS5,
			DWTOTALLATERESPTRANS_BRANCH_TABLE_STATS5,
			DWTOTALRECEIVEDTRANS_BRANCH_TABLE_STATS5,
			DWTOTALAUTHRECEIVED_BRANCH_TABLE_STATS5,
			DWTOTALAUTHSENT_BRANCH_TABLE_STATS5,
			DWTOTALRESPONSETIME_BRANCH_TABLE_STATS5,
			MMONITORRESETTIME_BRANCH_TABLE_STATS5,
			MLASTUPDATETIME_BRANCH_TABLE_STATS5,
			MTRANSTIME_BRANCH_TABLE_STATS5,
			ISTANNUM_BRANCH_TABLE_STATS5,
			DWTOTALERRORRESPTRANS_BRANCH_TABLE_STATS5,



			// These need to be strings
			FT_ACTIVE_FILE_TRANSFER_STRUCT,
			ISCOMPLETE_FILE_TRANSFER_STRUCT,
			FT_SPEED_FILE_TRANSFER_STRUCT,
			RESLCODE_FILE_TRANSFER_STRUCT,
			REC_ID_FILE_TRANSFER_STRUCT,
			LAST_DEV_STATUS_FILE_TRANSFER_STRUCT,
			TRF_TYPE_FILE_TRANSFER_STRUCT,
			LAST_PACKET_SENT_FILE_TRANSFER_STRUCT,
			FOFFSET_FILE_TRANSFER_STRUCT,
			MAX_FOFFSET_FILE_TRANSFER_STRUCT,
			SNDRCV_FILE_TRANSFER_STRUCT,
			TERM_FILE_TRANSFER_STRUCT,


			NUMPACKETS_FILE_TRANSFER_STRUCT1,
			NUMPACKETS_RCVD_FILE_TRANSFER_STRUCT1,
			NUMOUTSTANDING_FILE_TRANSFER_STRUCT1,
			NUMCOMM_PROC_FILE_TRANSFER_STRUCT1,
			UNCOMP_SIZE_FILE_TRANSFER_STRUCT1,


			// History & Credit Struct 
			LAST_DEV_STATUS_HISTORY_STRUCT,
			DORETRANS_EARLIST_HISTORY_STRUCT,
			NEXT_REC_HISTORY_STRUCT,
			RCVD_CNT_HISTORY_STRUCT,
			WRAPS_AT_HISTORY_STRUCT,
			WAIT_RETRANS_HISTORY_STRUCT,
			NUMHIST_SAVED_HISTORY_STRUCT,
			NUMRETRANS_HISTORY_STRUCT,
			NUMFREE_WELL_HISTORY_STRUCT,
			CREDIT_IN_HISTORY_STRUCT,
			CREDIT_OUT_HISTORY_STRUCT,
			TIME_STORE_OPENED_HISTORY_STRUCT,
			TIME_STORE_CLOSED_HISTORY_STRUCT,


			IX_TX_SERVS,
			BFIX_TX_SERVS,
			BFMASK_TX_SERVS,
			MAXVAL_TX_SERVS,
			IX_TX_PEAK,
			DAYOFWEEK_TX_PEAK,
			START_TIME_TX_PEAK,
			STOP_TIME_TX_PEAK,
			FT_SPEED_TX_PEAK,
			NUMPERIODS_NETWORK_CFG,
			HOST_TIME_ZONE_NETWORK_CFG,
			HOST_ACTIVATED_NETWORK_CFG,
			LAST_STATISTICS_NETWORK_CFG,
			NUM_CRED_PERIOD_NETWORK_CFG,
			NUM_HISTORY_PERIOD_NETWORK_CFG,
			NUM_CALLS_SEND_NETWORK_CFG,
			NUM_CALLS_READ_NETWORK_CFG,
			NUM_SEND_PERIOD_NETWORK_CFG,
			NUM_READ_PERIOD_NETWORK_CFG,
			STATUS_CHANGE_NETWORK_CFG,
			REFLECT_CHANGE_NETWORK_CFG,
			HLOG_SIZE_NETWORK_CFG,
			PAGER_XFAILED_NETWORK_CFG,
			PAGER_XFAILEDMIN_NETWORK_CFG,
			PAGER_XTEST_NETWORK_CFG,
			PAGER_XTESTMIN_NETWORK_CFG,
			PAGER_NUM_NETWORK_CFG,
			PAGER_EVERY_NETWORK_CFG,
			PAGER_ESCALATE_NETWORK_CFG,
			PAGER_TFAILED_NETWORK_CFG,
			PAGER_TTEST_NETWORK_CFG,
			SERV_FTPROC_NETWORK_CFG,
			NUMBOARDS_NETWORK_CFG,
			DOFTSERV_NETWORK_CFG,
			DOFTGEN_NETWORK_CFG,



			// process
			HASCHANGED_PROCESS_CFG,
			NUMPROC_PROCESS_CFG,
			NUMMAIL_PROCESS_CFG,




			// gTMT
			DONT_SENDBELOW_CREDIT_CARD_FLOOR,
			AUTHORIZE_WHENDOWN_CREDIT_CARD_FLOOR,
			TRM_SENT_CREDIT_CARD_FLOOR,
			HIGHRESP_CREDIT_CARD_FLOOR,
			RESPSEC_CREDIT_CARD_FLOOR,

			// monitor
			TotalSentTrans_LCS5				,
			TotalReceivedTrans_LCS5			,
			TotalAuthSent_LCS5				,
			TotalAuthReceived_LCS5			,
			TotalErrorRespTrans_LCS5		,
			TotalTimedOutTrans_LCS5			,
			TotalLateRespTrans_LCS5			,
			BankDownDeclinedTrans_LCS5		,
			BankDownApprovedTrans_LCS5		,
			TotalResponseTime_LCS5			,

			/// <summary>
			/// get_all_nodes reads this through getParm to bound its wildcard and group scan.
			/// </summary>
			MAX_CHAN						, /* Put in so that rts_load_markers works */
			MAX_ALLOC_CHAN					, /* Put in so that rts_load_markers works */

            //new slow resp stats
			DWSLOWRESPINXMIN_BRANCH_TABLE_STATS5,
			DWSLOWRESPNROFMIN_BRANCH_TABLE_STATS5,
			MSLOWRESPUPDATE_BRANCH_TABLE_STATS5,
			DWTIMEDOUTINXMIN_BRANCH_TABLE_STATS5,
			DWTIMEDOUTNROFMIN_BRANCH_TABLE_STATS5,
			MTIMEDOUTUPDATE_BRANCH_TABLE_STATS5,
			Filler19,
			Filler21,
			Filler22,
			Filler23,
			Filler24,
			Filler25,
			Filler26,
			Filler27,
			Filler28,
			Filler29,
			Filler31,
			Filler32,
			Filler33,
			Filler34,
			Filler35,
			Filler36,
			Filler37,
			Filler38,
			Filler39,

			/// <summary>
			/// Divider used by rts_parms: members after it are read as strings, it and everything
			/// before it as integers.
			/// </summary>
			ALL_STRINGS,


			/// <summary>
			/// Read per row by get_all_nodes to get the id that wildcards are matched against and
			/// that is passed on when recursing.
			/// </summary>
			ID_BRANCH_TABLE,
			ADDR_BRANCH_TABLE,
			/// <summary>
			/// SendMessage sets this to g_module for the target node.
			/// </summary>
			DEFCOMM_BRANCH_TABLE,
			DEFAPPL_BRANCH_TABLE,
			POLL_CODE_BRANCH_TABLE_STATS,
			MAT_LINE_BRANCH_TABLE_STATS,
			CIRCUIT_NUMBER_BRANCH_TABLE_STATS,
			DN_FNAME_BRANCH_TABLE_STATS,
			/// <summary>
			/// Compared by get_all_nodes with a group pattern stripped of underscores.
			/// </summary>
			DIVDIR_BRANCH_TABLE_STATS,
			PHONENUM_BRANCH_TABLE_STATS,
			CALL_USERD_BRANCH_TABLE_STATS,
			ONLINE_APPL_BRANCH_TABLE_STATS1,
			/// <summary>
			/// Split on '_' by get_all_nodes to test group membership.
			/// </summary>
			BRGROUPS_BRANCH_TABLE_STATS1,
			DEFLOADPOOL_BRANCH_TABLE_STATS1,
			FTSERV_APPL_BRANCH_TABLE_STATS4,
			FILLER_BRANCH_TABLE_STATS4, 

			LASTERR_BRANCH_TABLE_STATS5,
			FILLER_BRANCH_TABLE_STATS5,


			APPL_NAME_TX_SERVS,

			BOARD_TYPES_NETWORK_CFG,
			BOARD_BASE_NETWORK_CFG,
			BOARD_NUM_NETWORK_CFG,
			BOARD_NODES_NETWORK_CFG,


			SYNCHRONIZEKEYS_SERVER_GLOBAL_STATUS,
			CONN_QUEUE_BRANCH_TABLE_STATS6
		}

		/*
		 *     Structure to contain the Shared Memory Size elements that are
		 * unknown until run time, and are created as part of the rts_curr.par
		 * file creation.
		 */
		[StructLayout(LayoutKind.Sequential)]
		public struct RTS_SHARED_MEM
		{
			/// <summary>
			/// Sequential layout of six ints in this order, marshalled by ref to the shared-memory
			/// calls; rts_isCommModule holds 1 or 0 from the constructor.
			/// </summary>
			public int rts_isCommModule;
			public int rts_max_credit;
			public int rts_max_chan;
			public int rts_max_srvs;
			public int rts_max_peak;
			public int rts_MAX_ALLOC_SVC;

		} // struct public RTS_SHARED_MEM

		#endregion
		#region Statistics additional RTS HELPER

		/// <summary>
		/// Unsigned view of the statistics getters, picked by StatsAPI_Enum; unlisted members
		/// return 0.
		/// </summary>
		static public uint GetStatsValue(StatsAPI_Enum sEnum, Int32 iNodeIndex)
	 	{
	 		switch (sEnum)
	 		{
	 			case	StatsAPI_Enum.GetBankDownDeclinedTrans		: return GetBankDownDeclinedTrans(iNodeIndex);								   
	 			case	StatsAPI_Enum.GetBankDownApprovedTrans		: return GetBankDownApprovedTrans(iNodeIndex);								
	 			case	StatsAPI_Enum.GetTotalBankDownTrans			: return GetTotalBankDownTrans(iNodeIndex);									
	 			case	StatsAPI_Enum.GetTotalSentTrans				: return GetTotalSentTrans(iNodeIndex);										  
	 			case	StatsAPI_Enum.GetTotalTimedOutTrans			: return GetTotalTimedOutTrans(iNodeIndex);									 
	 			case	StatsAPI_Enum.GetTotalLateRespTrans			: return GetTotalLateRespTrans(iNodeIndex);									 
	 			case	StatsAPI_Enum.GetTotalReceivedTrans			: return GetTotalReceivedTrans(iNodeIndex);									 
	 			case	StatsAPI_Enum.GetTotalAuthReceived			: return GetTotalAuthReceived(iNodeIndex);									  
	 			case	StatsAPI_Enum.GetTotalAuthSent				: return GetTotalAuthSent(iNodeIndex);										  
	 			case	StatsAPI_Enum.GetTotalResponseTime			: return GetTotalResponseTime(iNodeIndex);									 
	 			case	StatsAPI_Enum.GetAverageResponseTime		: return GetAverageResponseTime(iNodeIndex);								
	 			case	StatsAPI_Enum.GetDroppedTrans				: return GetDroppedTrans(iNodeIndex);										  
	 			case	StatsAPI_Enum.GetTotalErrorRespTrans		: return GetTotalErrorRespTrans(iNodeIndex);								   
	 			case	StatsAPI_Enum.GetTimeOfLastUpdate			: return GetTimeOfLastUpdate(iNodeIndex);									  
	 			case	StatsAPI_Enum.GetMonitorResetTime			: return GetMonitorResetTime(iNodeIndex);									  
	 			case	StatsAPI_Enum.GetLastTransactionTime		: return GetLastTransactionTime(iNodeIndex);								   
	 			// The stan is an Int32, so a negative one wraps on the cast: -1 becomes
	 			// 4294967295.
	 			case	StatsAPI_Enum.GetLastTransactionStan		: return (uint)GetLastTransactionStan(iNodeIndex); 
	 			case	StatsAPI_Enum.GetLastReset					: return GetMonitorResetTime(iNodeIndex);
	 			default												: return 0;
	 		}
	 	}

		#endregion
		#region Shared memory HELPER

		public static void Shared_Memory_Create(Int32 table_ix, string Shared_Memory_Name, Int32 SharedSize)
		{
			// The name goes in a builder to be marshalled as an ANSI string.
			StringBuilder Shared_Memory_Name_sb = new StringBuilder(200);
			Shared_Memory_Name_sb.Append(Shared_Memory_Name);
            rts_shared_memory_create(table_ix, Shared_Memory_Name_sb, SharedSize);
		}

		public static string Shared_Memory_Read(Int32 table_ix, Int32 offset, Int32 mxLen)
		{
			// Capacity is mxLen + 10 characters for the native side to write into; the text is
			// returned as read.
			StringBuilder   result = new StringBuilder(mxLen + 10);
            rts_shared_memory_read(table_ix, offset, result, mxLen);
			return result.ToString();
		}

		public static void Shared_Memory_Write(Int32 table_ix, Int32 offset, string write_data)
		{
			// The write length sent is the string's character count.
			StringBuilder   writeStr = new StringBuilder(write_data);
            rts_shared_memory_write(table_ix, offset, writeStr, write_data.Length);
		}

		public static void Shared_Memory_Segments_Write(int table_ix, int useStan, int slot, int slot_size, int segment_size_inBits, string incoming_100)
		{
			// Segment base is (useStan + 1) shifted left by segment_size_inBits, so useStan 0 with
			// 12 bits starts at 4096 and offsets below 1 << bits are never used here. For slot 3
			// with slot_size 200 the flag goes to 4102 and the data to 4736.
			int	start = (useStan + 1)<<segment_size_inBits;

			// Logic is 
			//	-Set the "used" flag (the Y in memory spot slot),
			//	-Set the input into the spot (which is slot_size (200) bytes
			//		from the second set of Ys and 40 into that one for 60 bytes
			//		of input memory

			Shared_Memory_Write(table_ix, start + slot*2, "Y");
			//		Need to cut the data off at (slot_size-1) (or at 199)
			string strTemp = incoming_100;
			// Example: a 250-character input with slot_size 200 is cut to its first 199
			// characters.
			if (strTemp.Length > (slot_size-1))
				strTemp = strTemp.Substring(0, (slot_size-1));
			
			Shared_Memory_Write(table_ix, start + slot*slot_size+40, strTemp);
		}


		/// <summary>
		/// Uses the same base and offsets as Shared_Memory_Segments_Write, so both must get
		/// identical useStan, slot, slot_size and bit count to meet.
		/// </summary>
		public static string Shared_Memory_Segments_Read(int table_ix, int useStan, int slot, int slot_size, int segment_size_inBits)
		{
			int	start = (useStan + 1)<<segment_size_inBits;
			//	Logic is	if there is not "Y" in the first flag position
			//		Then return an empty result
			//	Else
			//		Get the result from the current slot, return it
            string Y = Shared_Memory_Read(table_ix, start + slot * 2, 1);

			// Any flag other than a single "Y" means an empty slot, and "" is returned without
			// reading the data.
			if (Y != "Y")
			{
                return "";
			}
			// Reads slot_size - 1 characters, the most the writer stores.
			return Shared_Memory_Read(table_ix, start + slot * slot_size + 40, slot_size - 1);
		}
        #endregion
		/// <summary>
		/// Case-insensitive linear search over values 0 to 137 of FIPAY_ENUM via
		/// BaseRout.DefaultValue; returns the first match or -1, and a null fieldName throws at
		/// ToLower.
		/// </summary>
		public static int GetFieldIndex(string fieldName)
		{
			for (int i=0; i<138; i++)
			{
				if (fieldName.ToLower() == BaseRout.DefaultValue((FIPAY_ENUM)i).ToLower())
				{
					return i;
				}
			}
			return -1;
		}
        #endregion
    } // class rts_access
} // namespace
