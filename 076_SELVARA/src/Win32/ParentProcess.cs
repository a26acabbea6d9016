/*
 * Finds a process's parent id through the native process information query: it opens a
 * query-rights handle to the process, fills the basic information block, reads the inherited-from
 * id out of it and then closes the handle.
 */
using System.Management;
using System.Runtime.InteropServices;

namespace Win32
{
    public class ParentProcess
    {
        [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenProcess(eDesiredAccess dwDesiredAccess, bool bInheritHandle, int dwProcessId);
        [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.StdCall)]
        private static extern int CloseHandle(int hObject);
        [DllImport("NTDLL.DLL", CallingConvention = CallingConvention.StdCall)]
        private static extern int NtQueryInformationProcess(int hProcess, PROCESSINFOCLASS pic, ref PROCESS_BASIC_INFORMATION pbi, int cb, ref int pSize);

        /// <summary>
        /// Returns 0 when the handle can't be opened, when the query returns -1, or when anything
        /// throws; any other status is taken as success.
        /// </summary>
        public static int GetParentProcessId(int PID)
        {
            int rtnProcessId = 0;
            try
            {
                int nProcHandle = OpenProcess(eDesiredAccess.PROCESS_QUERY_INFORMATION, false, PID);
                if (nProcHandle != 0)
                {
                    // pbi.Size is passed as the length of the buffer the query may fill.
                    PROCESS_BASIC_INFORMATION pbi = new PROCESS_BASIC_INFORMATION();
                    int nSize = 0;
                    if ((-1) != NtQueryInformationProcess(
                                    nProcHandle,                                       // HANDLE ProcessHandle
                                    PROCESSINFOCLASS.ProcessBasicInformation,         // PROCESSINFOCLASS ProcessInformationClass
                                    ref pbi,                                          // PVOID ProcessInformation
                                    pbi.Size,                                         // ULONG ProcessInformationLength
                                    ref nSize                                         // PULONG ReturnLength
                                    ))
                    {
                        rtnProcessId = pbi.InheritedFromUniqueProcessId;
                    }
                    // Reached only for a non-zero handle, and runs after the query whatever that
                    // query returned.
                    CloseHandle(nProcHandle);
                }
            }
            catch
            {
            }
            return rtnProcessId;
        }
    }

}
