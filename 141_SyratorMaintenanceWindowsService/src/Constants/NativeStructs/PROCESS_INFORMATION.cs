using System;
using System.Runtime.InteropServices;

namespace Syrator.Maintenance.WindowsService.Constants.NativeStructs
{
    /// <summary>
    /// Win32 PROCESS_INFORMATION: the handles and ids of a process that CreateProcessAsUser started.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public uint dwProcessId;
        public uint dwThreadId;
    }
}
