using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Management;
// The only public kill method is KillTree. KillTree traverses GetChildProcessIds and kills each child; then it kills the immediate parent.
// Each child kill includes the child pid and child executable file path in the message via BaseRout.DoOneSpecialLog.
// Each parent kill includes the parent pid and parent executable file path in the message via BaseRout.DoOneSpecialLog.
// Any kill or exit error messages also include the pid and file path in the message via BaseRout.DoOneSpecialLog.
//
// KillTree takes timeout_sec as an argument. If timeout_sec is greater than zero, each child process is
// given that many seconds to exit by itself before it is killed.

namespace SELVARA.Console
{
    /// <summary>
    /// Kills a process and all of its descendants, logging through BaseRout.DoOneSpecialLog when
    /// Reflserv_Verbose_Logging is set.
    /// </summary>
    public class ProcessUtilityKill
    {
        /// <summary>
        /// Enables verbose logging.
        /// </summary>
        public static bool Reflserv_Verbose_Logging = false; 
        /// <summary>
        /// Kills a process tree, since the .Net function will not kill an entire process tree.
        /// No wait occurs in this version (processToKillId, 0)
        /// </summary>
        /// <param name="processToKillId"></param>

        public static void KillTree(int processToKillId)
        {   //Calls the function without waiting for the children to exit.
            // A timeout of 0 means each child is killed at once, without waiting.
            KillTree(processToKillId, 0);
        }

        /// <summary>
        /// Gets the main module fully qualified exepath (file path)
        /// </summary>
        /// <param name="processId"></param>
        /// <returns>string</returns>
        private static string GetMainModuleFilepath(int processId)
        {
            // The WMI query returns the executable path of the first row only. If the process is
            // gone, or the query throws, the fixed "No existing executable path" text is returned
            // instead, so callers always get a value they can log.
            string wmiQueryString = @"SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId;
            try
            {//Protected in case the process is already terminated.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQueryString))
                {
                    using (ManagementObjectCollection results = searcher.Get())
                    {
                        foreach (ManagementObject mo in results)
                        {
                            if (mo != null)
                            {
                                // ExecutablePath can be absent for some processes, in which case
                                // this cast gives null rather than the fallback text.
                                return (string)mo["ExecutablePath"];
                            }
                        }
                    }
                }
            }
            catch
            {
                    return "No existing executable path. Process may have already terminated.";
            }
            return "No existing executable path. Process may have already terminated.";
        }

        /// <summary>
        /// Kills a process tree, since the .Net function will not kill an entire process tree.
        /// This flavor also allows a configurable timeout value.
        /// </summary>
        /// <param name="processToKillId"></param>
        /// <param name="timeout_sec"></param>

        public static void KillTree(int processToKillId, int timeout_sec)
        {
            bool madekill = false;
            // The parent's path is read before any child is killed, so it can still be logged
            // after the parent has exited.
            string excepath = GetMainModuleFilepath(processToKillId);
            string child_excepath = "";
            if (Reflserv_Verbose_Logging)
            {
                BaseRout.DoOneSpecialLog("Entering KillTree(): processToKillId: " + processToKillId.ToString()
                    + ". Executable path (if exists) :" + excepath
                    + ". Timeout_sec: " + timeout_sec.ToString());
            }
            // Reset for every child and again for the parent, so one vanished process does not
            // stop the others from being handled.
            bool process_exist = true;// A process may already have exited, eg. "Process with an Id of 2282 is not running."
                                      // This avoids that exception and properly handles killing child processes.
            Process process_to_kill = null;

            try
            {
                // The child list is a snapshot taken once. A process started after this call is
                // not killed. Every descendant in the snapshot is handled before the parent.
                foreach (int childProcessId in GetChildProcessIds(processToKillId))
                {
                    process_exist = true;
                    process_to_kill = null;
                    try
                    {
                      
                        try
                        {
                            // Throws if the child has already exited; that case is treated as
                            // "nothing to kill", not as an error.
                            process_to_kill = Process.GetProcessById(childProcessId);
                        }
                        catch
                        {
                            process_exist = false;
                        }
                        
                        if (process_exist)
                        {
                            // WaitForExit takes milliseconds, so for example timeout_sec = 5 waits
                            // up to 5000 ms. The wait is per child, so the total wait can reach
                            // the child count times the timeout.
                            if (timeout_sec > 0)
                                process_to_kill.WaitForExit(timeout_sec * 1000);
                            if (Reflserv_Verbose_Logging)
                            {
                                child_excepath = GetMainModuleFilepath(childProcessId);
                                BaseRout.DoOneSpecialLog("-KillTree(): Attempting killing child process:" + childProcessId + " Process may have already terminated by itself. Executable path (if exists) :" + child_excepath);
                                // madekill is set only when verbose logging is on. That keeps it
                                // false otherwise, which affects both the "no children killed"
                                // message and the final error log.
                                madekill = true;
                            }
                            try
                            {
                                // A failed child kill is logged, if verbose, and swallowed, so the
                                // remaining children and the parent are still attempted.
                                process_to_kill.Kill();
                            }
                            catch (Exception ka)
                            {
                                if (Reflserv_Verbose_Logging)
                                    BaseRout.DoOneSpecialLog("Failure to kill(child process) with pid: " + childProcessId + ".Process may have already terminated by itself. Executable path (if exists): " + child_excepath +
                                        "Error Message" + ka.Message + ". Call stack: \n" + ka.StackTrace);

                            }
                        }
                                           
                       
                    }
                    finally
                    {
                        // Each Process handle is released per iteration, including when the lookup
                        // or the kill fails.
                        if (process_to_kill != null)
                            process_to_kill.Dispose();
                    }
                }
               
                if(Reflserv_Verbose_Logging)
                {
                    if (!madekill) BaseRout.DoOneSpecialLog("KillTree():No children processes killed for process pid: " + processToKillId + " Child process may have terminated prior to kill operation.");
                }

                process_exist = true;
                process_to_kill = null;
                try
                {
                    try
                    {
                        // A missing parent is logged and skipped, not raised.
                        process_to_kill = Process.GetProcessById(processToKillId);
                    }
                    catch
                    {
                        process_exist = false;
                        if (Reflserv_Verbose_Logging)
                        {
                            BaseRout.DoOneSpecialLog("KillTree():No (parent) process for pid: " + processToKillId + ". Parent process may have already terminated.");
                        }
                    }
                    if (process_exist)
                    {
                        if (Reflserv_Verbose_Logging)
                        {
                            BaseRout.DoOneSpecialLog("-KillTree(): Attempting killing parent process: " + processToKillId + ".  Process may have already terminated by itself. Executable path(if exists):" + excepath);
                        }
                        // Unlike the child kills, a failure here reaches the outer catch and is
                        // rethrown.
                        process_to_kill.Kill();
                    }
                }
                finally
                {
                    if (process_to_kill != null)
                        process_to_kill.Dispose();
                }
            }
            catch (Exception ex)
            {
                if(!madekill &&  Reflserv_Verbose_Logging)
                {           
                    BaseRout.DoOneSpecialLog("Failure to kill pid: " +  processToKillId +
                              ". Executable path (if exists): " +  excepath +
                                  "Error Message" + ex.Message + ". Call stack: \n" + ex.StackTrace);
                
                }
                // Only the message of the original exception is kept in the new one. Its stack
                // trace reaches the log only in the verbose branch above.
                throw new Exception("KillTree command failed for PID: " + processToKillId.ToString() + "! Ex:" + ex.Message);
            }
        }

      

        #region Win32 Calls

        [DllImport("KERNEL32.DLL")]
        static extern int OpenProcess(
            eDesiredAccess dwDesiredAccess,
            [ MarshalAs(UnmanagedType.Bool)] bool bInheritHandle,
                int dwProcessId);

        [DllImport("KERNEL32.DLL")]
        static extern int CloseHandle(
            int hObject);

        [DllImport("NTDLL.DLL")]
        static extern int NtQueryInformationProcess(
            int hProcess,
            PROCESSINFOCLASS pic,
            ref PROCESS_BASIC_INFORMATION pbi,
            int cb,
            ref int pSize);

        #endregion

        /// <summary>
        /// Returns 0 when the process cannot be opened or queried. So any caller comparing against
        /// parent id 0 also matches unreadable processes.
        /// </summary>
        public static int GetParentProcessId(int processId)
        {
            int toReturn = 0;

            int hProcess = OpenProcess(
                eDesiredAccess.PROCESS_QUERY_INFORMATION,
                false,
                processId);

            if (hProcess != 0)
            {
                try
                {
                    // Six pointer-sized slots, so Size = 6 * IntPtr.Size bytes are passed as the buffer length.
                    PROCESS_BASIC_INFORMATION pbi = new PROCESS_BASIC_INFORMATION();
                    int pSize = new int();

                    // Only -1 is treated as failure; any other status is taken as success and the
                    // parent id is read.
                    if (-1 != NtQueryInformationProcess(
                        hProcess,
                        PROCESSINFOCLASS.ProcessBasicInformation,
                            ref pbi,
                            pbi.Size,
                            ref pSize))
                    {
                        toReturn = pbi.InheritedFromUniqueProcessId.ToInt32();
                    }
                }
                finally
                {
                    // The handle is closed even if the query throws.
                    CloseHandle(hProcess);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Returns the processIds of all processes which descend from the given process id.
        /// </summary>
        /// <param name="parentProcessId"></param>
        /// <returns></returns>

        public static int[] GetChildProcessIds(int parentProcessId)
        {

            // Recursive: every level rescans all running processes, and grandchildren are appended
            // right after their parent. This gives a depth-first order.
            ArrayList toReturn = new ArrayList();
            DateTime parentStart = DateTime.MinValue;
            try
            {
                using (Process parent = Process.GetProcessById(parentProcessId))
                    parentStart = parent.StartTime;
            }
            catch { }
            foreach (System.Diagnostics.Process p in Process.GetProcesses())
            {
                int id = p.Id;
                DateTime childStart = GetStartTimeOrMin(p);
                // Only the id and start time are needed, so the Process object is released immediately.
                p.Dispose();
                    
                if (parentProcessId == GetParentProcessId(id) && childStart >= parentStart)
                {
                    toReturn.Add(id);
                    toReturn.AddRange(GetChildProcessIds(id));
                }
            }

            return (int[])toReturn.ToArray(typeof(int));
        }

        private static DateTime GetStartTimeOrMin(Process p)
        {
            try { return p.StartTime; }
            catch { return DateTime.MinValue; }
        }

        #region NTDLL Undocumented Functions

        /// <summary>
        /// Values are implicit and start at 0. ProcessBasicInformation must stay first and the
        /// order must not change, since the numbers are passed to the native call.
        /// </summary>
        private enum PROCESSINFOCLASS
        {
            ProcessBasicInformation,
            ProcessQuotaLimits,
            ProcessIoCounters,
            ProcessVmCounters,
            ProcessTimes,
            ProcessBasePriority,
            ProcessRaisePriority,
            ProcessDebugPort,
            ProcessExceptionPort,
            ProcessAccessToken,
            ProcessLdtInformation,
            ProcessLdtSize,
            ProcessDefaultHardErrorMode,
            ProcessIoPortHandlers,
            ProcessPooledUsageAndLimits,
            ProcessWorkingSetWatch,
            ProcessUserModeIOPL,
            ProcessEnableAlignmentFaultFixup,
            ProcessPriorityClass,
            ProcessWx86Information,
            ProcessHandleCount,
            ProcessAffinityMask,
            ProcessPriorityBoost,
            MaxProcessInfoClass
        };

        /// <summary>
        /// Field order and count define the layout handed to NtQueryInformationProcess; Size must
        /// track them.
        /// </summary>
        private struct PROCESS_BASIC_INFORMATION
        {
            public int ExitStatus;
            public IntPtr PebBaseAddress;
            public IntPtr AffinityMask;
            public int BasePriority;
            public IntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;

            public int Size
            {
                get { return (IntPtr.Size * 6); }
            }
        }

        #endregion

        #region Privileges

        /// <summary>
        /// Access flags passed to OpenProcess; only PROCESS_QUERY_INFORMATION is used here.
        /// </summary>
        private enum eDesiredAccess
        {
            DELETE = 0x10000,
            READ_CONTROL = 0x20000,
            WRITE_DAC = 0x40000,
            WRITE_OWNER = 0x80000,

            SYNCHRONIZE = 0x100000,
            STANDARD_RIGHTS_ALL = 0x1F0000,

            // Process Specific...
            PROCESS_TERMINATE = 0x0001,
            PROCESS_CREATE_THREAD = 0x0002,
            PROCESS_SET_SESSIONID = 0x0004,
            PROCESS_VM_OPERATION = 0x0008,
            PROCESS_VM_READ = 0x0010,
            PROCESS_VM_WRITE = 0x0020,
            PROCESS_DUP_HANDLE = 0x0040,
            PROCESS_CREATE_PROCESS = 0x0080,
            PROCESS_SET_QUOTA = 0x0100,
            PROCESS_SET_INFORMATION = 0x0200,
            PROCESS_QUERY_INFORMATION = 0x0400,
            PROCESS_ALL_ACCESS = 0x1F0FFF,
        }

        #endregion


    }
}
