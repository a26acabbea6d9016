/*
 * Exposes kernel32 P/Invoke bindings to create, release and close a named mutex handle, plus the
 * security-attributes struct that CreateMutex receives by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace Pos.Windows.Utilities
{
    internal static class Win32Utilities
    {
        internal struct SECURITY_ATT
        {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public bool bInheritHandle;
        }

        /// <summary>
        /// SetLastError = true lets callers read the failure code through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern System.IntPtr CreateMutex(ref SECURITY_ATT securityAttributes,
         bool bInitialOwner,
         string name);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReleaseMutex(System.IntPtr hMutex);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(System.IntPtr hObject);
    }
}
