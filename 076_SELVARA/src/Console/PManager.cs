/*
 * Selects running processes by name, by a decimal or "0x"-prefixed id, or all of them at once, and
 * either reports them or kills them. Run fills a SortedList keyed "name/pid" through
 * BuildProcList, which calls GetProcFromFilter once per filter. GetProcFromFilter lists processes
 * through System.Diagnostics on Windows or parses ps -ef output elsewhere, and tests each one with
 * MatchFound. ListSelectedProcs turns every entry into a HashtableIgnoreCase row of text fields.
 * KillSelectedProcs builds those same rows first, then kills each entry and writes a status into
 * its OBS field; the killMode field set by Run decides which of the two ends the call.
 */
using System;
using System.IO;
using System.Collections;
namespace SELVARA.Console
{
	/// <summary>
	/// Lists or kills processes selected by name or id.
	/// </summary>
	public class PManager
	{   
		/// <summary>
		/// Fixed numeric positions 0 through 9 for the per-process fields, from Name to Result.
		/// </summary>
		public enum PEXFieldsEnum {Name=0,
			                        Pid=1,
			                        PPid=2,
			                        Path=3,
			                        Version=4,
			                        StartTime=5,
			                        Threads=6,
			                        CurrMem=7,
			                        PeakMem=8,
			                        Result=9};
		/// <summary>
		/// One selected process as stored in the SortedList. proc is set only on Windows and is
		/// null elsewhere. On other platforms message first holds "name:pid:ppid" and is replaced
		/// by the error text if a kill throws. retCode stays 0 unless a kill attempt fails.
		/// </summary>
		public class PManagerResult 
		{
			public string filter;
			public System.Diagnostics.Process proc;
			public int ppid;
			public ulong retCode;
			public string message;
			public Exception exception;

			public PManagerResult()
			{}
		}
		/// <summary>
		/// Orders keys by name alone through string.CompareTo, so pid and ppid take no part in the
		/// order.
		/// </summary>
		public class PManagerKey: IComparable
		{
			public string name;
			public int pid, ppid;

			public PManagerKey(string _name, int _pid, int _ppid)
			{
				name = _name; pid = _pid; ppid = _ppid;
			}

			public int CompareTo(Object obj)
			{
				if(obj is PManagerKey)
				{
					PManagerKey _obj = (PManagerKey)obj;
                    return(this.name.CompareTo(_obj.name));
				}
				throw new ArgumentException("object is not a PManagerKey");
			}
		}
		public class AlphabeticComparer: IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				PManagerKey f = x as PManagerKey;
				PManagerKey s = y as PManagerKey;
				// CaseInsensitiveComparer only ignores case for two strings; for these key objects
				// it falls back to the default comparer, which calls PManagerKey.CompareTo.
				return(new CaseInsensitiveComparer().Compare(f, s));
			}

			#endregion

		}
		public class FamilyTreeComparer: IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				PManagerKey f = x as PManagerKey;
				PManagerKey s = y as PManagerKey;
				// The arguments are swapped against AlphabeticComparer, so names sort in
				// descending order.
				return(new CaseInsensitiveComparer().Compare(s, f));
			}

			#endregion

		}
		#region Members

		bool killMode;
		bool selectFamily;
		#endregion

		#region Properties
		public bool KillMode
		{
			set
			{
				this.killMode = value;
			}
		}
		public bool SelectFamilyTree
		{
			set
			{
				this.selectFamily = value;
			}
		}
		#endregion
		#region Constructor
		/// <summary>
		/// Both flags start false, so a fresh instance lists processes and does not kill them.
		/// </summary>
		public PManager()
		{
			this.killMode = false;
			this.selectFamily = false;
		}
		#endregion
        #region Methods

		/// <summary>
		/// Tests one process against one filter that can be either a name or an id.
		/// GetProcFromFilter passes both strings already lowercased, so the ".exe" checks also
		/// cover ".EXE". For example, the filter "notepad.exe" becomes "notepad" and matches the
		/// process "notepad". A name match is tried before the id match.
		/// </summary>
		private bool MatchFound(string procName, int procId, string filterName)
		{
			string _filterName = filterName;
			bool filterIsId = false;
			string purePid = "";
			bool nonDecimalId = false;
			int pid = 0;

			// Drop any trailing .EXE
            if (_filterName.EndsWith(".exe")) _filterName = _filterName.Substring(0, _filterName.Length - 4);
			// Strip off the path if incorrectly provided; it would throw off the match.
			//  Should just be the executble name.
			string _procName;
			if (procName.EndsWith(".exe")) _procName = procName.Substring(0, procName.Length - 4);
			else _procName = procName;
			// The path is cut only when a separator sits before the last two characters. For
			// example, "c:\bin\app" becomes "app", while a name ending in a separator keeps its
			// full text.
			int lastIndex =  _procName.LastIndexOfAny(new char[]{'\\', '/'});
			if (lastIndex >= 0 && lastIndex < _procName.Length - 2)
				_procName = _procName.Substring(lastIndex+1);
			// Is this a PID
			if (_filterName.StartsWith("0x"))
			{
				nonDecimalId = true;
				purePid = _filterName.Substring(2);
			}
			else
				purePid = _filterName;

			filterIsId = false;
			if (nonDecimalId)
				pid = BaseRout.HexToInt(purePid);
			else
				pid = BaseRout.atoi(purePid, 0);
			// A parsed id of zero or less means the filter is matched only as a name.
			if (pid > 0)
			{
				filterIsId = true;
			} 


			// If the filter is the ProcessName we're looking for
			if(_procName.CompareTo(_filterName) == 0)
				return(true);
			// If this is a PID and filter is the ID we're looking for
			else if(filterIsId && procId == pid)
				return(true);
			else return(false);
		}
        /// <summary>
        /// Adds every process that matches matchString to sp and returns true if any process
        /// matched. The result is true even when the matching entry was already in sp from an
        /// earlier filter. An exact "*" is checked before lowercasing and selects every process.
        /// </summary>
        private bool GetProcFromFilter(string matchString, ref SortedList sp)
        {
            bool hasMatch = false;
            if (BaseRout.whichOS == BaseRout.PlatformOS.Windows)
            {
                foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                {
                    if (matchString.CompareTo("*") == 0 || MatchFound(p.ProcessName.ToLower(), p.Id, matchString.ToLower()))
                    {
                        PManagerResult val = new PManagerResult();
                        val.filter = matchString;
                        val.proc = p;
                        val.ppid = Win32.ParentProcess.GetParentProcessId(p.Id);
                        PManagerKey key = new PManagerKey(p.ProcessName.ToLower(), p.Id, val.ppid);

                        // The key "name/pid" makes sp hold each process once even when several
                        // filters select it, and the first filter that matched is the one kept.
                        // SortedList orders the keys as text, so "svc/1200" comes before
                        // "svc/300".
                        if (!sp.Contains(p.ProcessName.ToLower() + "/" + p.Id))
                            sp[p.ProcessName.ToLower() + "/" + p.Id] = val;
                        hasMatch = true;
                    }
                }
            }
            else
            {
                // The output is read with a 60-second limit and then cut into fields on single
                // spaces.
                string result = BaseRout.system_wait(BaseRout.SafeCMDList.ps, "-ef", 60);
                string doubleStr = result.Replace("  ", " ");
                // Repeats the replacement until the text stops changing, so runs of any length
                // shrink to one space. A single pass would turn four spaces into two.
                for (; doubleStr != result; result = doubleStr, doubleStr = result.Replace("  ", " ")) ;
                string[] procs = doubleStr.Replace("\r", "").Split('\n');
                string result_procname = "";
                string result_procid = "";
                string result_ppid = "";
                
                foreach (string proc in procs)
                {
                    string[] found_proc = proc.Split(' ');
                    // After collapsing, the ps -ef fields are UID, PID, PPID, C, STIME, TTY, TIME
                    // and then the command at index 7. Shorter lines are skipped.
                    if (found_proc.Length > 7)
                    {
                        result_procname = found_proc[7];
                        // For a mono-hosted program, the next field names the program that is
                        // actually running.
                        if (result_procname == "mono" && found_proc.Length > 8) result_procname = found_proc[8];
                            string[] pwths = result_procname.Split('/');
                        if (pwths.Length > 1) result_procname = pwths[pwths.Length - 1];
                        result_procname = result_procname.ToLower();
                        result_procid = found_proc[1];    
                        result_ppid = found_proc[2];

                        if (matchString.CompareTo("*") == 0 || MatchFound(result_procname.ToLower(), BaseRout.atoi(result_procid, 0), matchString.ToLower()))
                        {
                            PManagerResult val = new PManagerResult();
                            val.filter = matchString;
                            val.proc = null;
                            val.ppid = BaseRout.atoi(result_ppid, 0);
                            // The "name:pid:ppid" text is parsed again by ListSelectedProcs and
                            // KillSelectedProcs, which take pid and ppid from the last two fields.
                            val.message = result_procname+ ":" + result_procid + ":" + result_ppid;
                            PManagerKey key = new PManagerKey(result_procname.ToLower(), BaseRout.atoi(result_procid, 0), BaseRout.atoi(result_ppid, 0));
                            if (!sp.Contains(result_procname.ToLower() + "/" + result_procid))
                                sp[result_procname.ToLower() + "/" + result_procid] = val;
                            hasMatch = true;
                        }

                    }
                }
            }
            return (hasMatch);
        }
        /// <summary>
        /// Given a filter pulls a list of processes that are matching the filter.
        /// </summary>
        private SortedList BuildProcList(ArrayList procs)
		{
			// Filled by GetProcFromFilter; the values are PManagerResult entries.
			SortedList sp =  new SortedList();

            // With no filters, list mode shows every process. In kill mode an empty filter list
            // leaves sp empty, so nothing is killed.
            if (procs.Count == 0 && !this.killMode)
            {
                GetProcFromFilter("*", ref sp);
            }
			else
            {
				for (int i=0; i<procs.Count; i++)
				{
					// Each filter in the caller's own ArrayList is changed in place by appending a
					// match marker.
					if(GetProcFromFilter(procs[i] as string, ref sp))
					{
						// indicate that this filter matched at least one procces.
                        procs[i] = procs[i] + " _MATCHFOUND_";
				    }
					else
                    {
                        procs[i] = procs[i] + " _MATCHNOTFOUND_";
                    }
				}
				
			}
			return(sp);
		}
		/// <summary>
		/// This is super dangerous, should only be called if we have a list of processes to kill.
		/// It takes a list of processes killls them all.
		/// </summary>
		/// <param name="procs"></param>
		/// <returns></returns>
		private ArrayList KillSelectedProcs(ref SortedList procs)
		{
            
			// Builds the output rows first, so every row carries its PManagerResult under
			// "proc_object" and has an OBS field for the kill status.
			ArrayList selectedProcs = ListSelectedProcs(ref procs);
            if (BaseRout.whichOS == BaseRout.PlatformOS.Windows)
            {
                // Iterate through the processes and kill each one.
                foreach (SELVARA.Collection.HashtableIgnoreCase _proc in selectedProcs)
                {
                    // Each _proc is a HasTable containing the information for one 
                    // process we're going to kill.
                    PManagerResult result = _proc["proc_object"] as PManagerResult;
                    if (result == null)
                    {
                        continue;
                    }

                    #region Try to Kill
                    try
                    {
                        result.proc.Kill();
                    }

                    catch (System.ComponentModel.Win32Exception w32)
                    {
                        // Each failure kind leaves its own retCode: the native error code for
                        // Win32Exception, 0xFFFFFF00 for InvalidOperationException, and 0xFFFFFF01
                        // for any other exception.
                        result.retCode = (ulong)w32.NativeErrorCode;
                        result.message = w32.Message;
                        result.exception = w32;
                    }

                    catch (InvalidOperationException iop)
                    {
                        result.retCode = 0xFFFFFF00;
                        result.message = iop.Message;
                        result.exception = iop;
                    }

                    catch (Exception e)
                    {
                        result.retCode = 0xFFFFFF01;
                        result.message = e.Message;
                        result.exception = e;
                    }
                    #endregion

                    string status;
                    if (result.retCode == 0)
                        status = string.Format("Killed succesfully ({0})", result.retCode);
                    else
                        status = string.Format("Failed to kill ({0}:{1})", result.retCode, result.message);

                    // Replaces the responsiveness note that ListSelectedProcs put in OBS.
                    _proc["OBS"] = status;
                }
            }
            else
            {
                // Iterate through the processes and kill each one.
                foreach (SELVARA.Collection.HashtableIgnoreCase _proc in selectedProcs)
                {
                    // Each _proc is a HasTable containing the information for one 
                    // process we're going to kill.
                    PManagerResult result = _proc["proc_object"] as PManagerResult;
                    if (result == null)
                    {
                        continue;
                    }

                    #region Try to Kill
                    try
                    {
                        string[] parts;
                        // The pid is taken from the second-to-last field counted from the end, so
                        // a name that contains ':' still gives the right pid. For example,
                        // "a:b:100:1" gives "100".
                        parts = result.message.Split(':');
                        if (parts.Length > 2)
                        {
                            if (parts[parts.Length - 2] != "")
                            {
                                BaseRout.system_wait(BaseRout.SafeCMDList.kill, "-9 " + parts[parts.Length - 2], 60);
                            }
                        }
                    }

                    catch (Exception e)
                    {
                        // retCode is set only here. When kill runs without throwing, the row
                        // reports the success status.
                        result.retCode = 0xFFFFFF01;
                        result.message = e.Message;
                        result.exception = e;
                    }
                    #endregion

                    string status;
                    if (result.retCode == 0)
                        status = string.Format("Killed succesfully ({0})", result.retCode);
                    else
                        status = string.Format("Failed to kill ({0}:{1})", result.retCode, result.message);

                    _proc["OBS"] = status;
                }

	        }
			return(selectedProcs);
		}

		// pulls out the information we want to return for each process.
		private ArrayList ListSelectedProcs(ref SortedList procs)
		{
			ArrayList aryList = new ArrayList();
            if (BaseRout.whichOS == BaseRout.PlatformOS.Windows)
            {
                foreach (PManagerResult val in procs.Values)
                {
                    SELVARA.Collection.HashtableIgnoreCase copyVal = new SELVARA.Collection.HashtableIgnoreCase();

                    #region Copy the field targets
                    // Each lookup is wrapped on its own, so one property that cannot be read gives
                    // an empty or "0" value and leaves the rest of the row intact.
                    copyVal.Add("PNAME", val.proc.ProcessName.ToLower());
                    copyVal.Add("PID", val.proc.Id.ToString());
                    copyVal.Add("PPID", val.ppid.ToString());
                    try
                    {
                        copyVal.Add("TCNT", val.proc.Threads.Count.ToString());
                    }
                    catch
                    {
                        copyVal.Add("TCNT", "0");
                    }
                    // Integer division converts bytes to whole MiB. For example, 52,428,800 bytes
                    // gives 50, and anything under 1 MiB gives 0.
                    long t1 = val.proc.PagedMemorySize64 / 1024 / 1024;
                    try
                    {
                        copyVal.Add("PMEM", t1.ToString());
                    }
                    catch
                    {
                        copyVal.Add("PMEM", "0");
                    }
                    long t2 = val.proc.PeakPagedMemorySize64 / 1024 / 1024;
                    try
                    {
                        copyVal.Add("PPMEM", t2.ToString());
                    }
                    catch
                    {
                        copyVal.Add("PPMEM", "0");
                    }
                    try
                    {
                        copyVal.Add("PATH", val.proc.MainModule.FileName.ToLower());
                    }
                    catch
                    {
                        // When MainModule cannot be read, all four dependent fields are filled
                        // here. The check below then skips the block that would add them a second
                        // time.
                        copyVal.Add("PATH", "");
                        copyVal.Add("PVER", "");
                        copyVal.Add("STIME", "");
                        copyVal.Add("OBS", "");
                    }
                    if (copyVal.GetString("PATH") != "")
                    {
                        try
                        {
                            copyVal.Add("PVER", val.proc.MainModule.FileVersionInfo.ProductVersion.ToLower());
                        }
                        catch
                        {
                            copyVal.Add("PVER", "");
                        }
                        try
                        {
                            copyVal.Add("STIME", val.proc.StartTime.ToString());
                        }
                        catch
                        {
                            copyVal.Add("STIME", "");
                        }

                        try
                        {
                            // The leading space keeps " NotResponding" apart from any text it is
                            // joined to.
                            copyVal.Add("OBS", (val.proc.Responding) ? "" : " NotResponding");
                        }
                        catch
                        {
                            copyVal.Add("OBS", "");
                        }
                    }
                    #endregion
                    copyVal["proc_object"] = val;
                    aryList.Add(copyVal);
                }
            }
            else
            {
                foreach (PManagerResult val in procs.Values)
                {
                    SELVARA.Collection.HashtableIgnoreCase copyVal = new SELVARA.Collection.HashtableIgnoreCase();
                    string[] parts;
                    parts = val.message.Split(':');
                    #region Copy the field targets
                    // Rejoins every part except the last two, so a name that contained ':' comes
                    // back unchanged. For example, "a:b:100:1" gives PNAME "a:b", PID "100" and
                    // PPID "1".
                    copyVal.Add("PNAME", string.Join(":", parts, 0, parts.Length - 2));
                    copyVal.Add("PID", parts[parts.Length - 2]);
                    copyVal.Add("PPID", parts[parts.Length - 1]);
                    // These fields cannot be read from ps -ef, so fixed placeholders keep every
                    // row's set of keys the same as on Windows.
                    copyVal.Add("TCNT", "0");

                    copyVal.Add("PMEM", "0");
                   
                    copyVal.Add("PPMEM", "0");
                 
                    copyVal.Add("PATH", "");
                  
                    copyVal.Add("PVER", "");
                 
                    copyVal.Add("STIME", "");
                   
                    copyVal.Add("OBS", "");
                          
                    #endregion
                    copyVal["proc_object"] = val;
                    aryList.Add(copyVal);
                }
            }
			return(aryList);
		}
        /// <summary>
        /// Uses whatever killMode the last call or the constructor left behind.
        /// </summary>
        public ArrayList Run(ArrayList procs)
        {
            return (Run(procs, killMode));
        }
		/// <summary>
		/// Kills (or lists) a list of processes. Arrylist passed in is collection of filters. If one
		/// of the tokens is "*" and killMode = false is like a PS.
		/// </summary>
		/// <returns></returns>
		public ArrayList Run(ArrayList procs, bool skillMode)
		{ 
            // Stores the mode in the field, so later calls to Run(procs) without a mode repeat it.
            killMode = skillMode;
			SortedList sorted_list = BuildProcList(procs);
            ArrayList selectedProcs;
			if (this.killMode)
            {
 				selectedProcs = KillSelectedProcs(ref sorted_list);
 			}
			else
				selectedProcs = ListSelectedProcs(ref sorted_list);
           	return(selectedProcs);

		}

        #endregion
	}
}
