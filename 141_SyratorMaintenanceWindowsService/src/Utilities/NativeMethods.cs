/*
 * Exposes the Win32 calls for starting a process in a user's session as instance methods, so
 * callers depend on INativeMethods. Each wrapper forwards its arguments straight to a private
 * P/Invoke declaration. The declarations cover session lookup, querying and duplicating the user
 * token, building and releasing an environment block, creating the process and closing handles.
 */
using System;
using System.Runtime.InteropServices;
using Syrator.Maintenance.WindowsService.Constants.NativeStructs;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// The Windows calls the terminal launcher makes to start a program in the user's session.
    /// </summary>
    internal class NativeMethods : INativeMethods
    {
        public bool CloseHandleWin32(IntPtr hSnapshot) => CloseHandle(hSnapshot);

        public bool CreateProcessAsUserWin32(IntPtr hToken, string lpApplicationName, string lpCommandLine,
            IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandle, uint dwCreationFlags,
            IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation)
            => CreateProcessAsUser(hToken, lpApplicationName, lpCommandLine, lpProcessAttributes, lpThreadAttributes,
                bInheritHandle, dwCreationFlags, lpEnvironment, lpCurrentDirectory, ref lpStartupInfo, out lpProcessInformation);

        /// <summary>
        /// The block built here must be released with DestroyEnvironmentBlockWin32. When it is
        /// passed to process creation, Windows expects CREATE_UNICODE_ENVIRONMENT among the
        /// creation flags.
        /// </summary>
        public bool CreateEnvironmentBlockWin32(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit)
            => CreateEnvironmentBlock(ref lpEnvironment, hToken, bInherit);

        public bool DestroyEnvironmentBlockWin32(IntPtr lpEnvironment) => DestroyEnvironmentBlock(lpEnvironment);

        /// <summary>
        /// Callers pass TokenType before ImpersonationLevel; the wrapper swaps them into the order
        /// the native DuplicateTokenEx expects.
        /// </summary>
        public bool DuplicateTokenExWin32(IntPtr ExistingTokenHandle, uint dwDesiredAccess, IntPtr lpThreadAttributes,
            int TokenType, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle)
            => DuplicateTokenEx(ExistingTokenHandle, dwDesiredAccess, lpThreadAttributes, ImpersonationLevel, TokenType, ref DuplicateTokenHandle);

        /// <summary>
        /// Returns nonzero on success; ppSessionInfo then points to pCount WTS_SESSION_INFO
        /// records.
        /// </summary>
        public int WTSEnumerateSessionsWin32(IntPtr hServer, int Reserved, int Version, ref IntPtr ppSessionInfo, ref int pCount)
            => WTSEnumerateSessions(hServer, Reserved, Version, ref ppSessionInfo, ref pCount);

        /// <summary>
        /// Returns 0xFFFFFFFF when no session is attached to the physical console.
        /// </summary>
        public uint WTSGetActiveConsoleSessionIdWin32() => WTSGetActiveConsoleSessionId();

        /// <summary>
        /// Returns nonzero on success. Windows grants this call only to callers holding the TCB
        /// privilege, as services under LocalSystem do, and the returned token must be closed with
        /// CloseHandleWin32.
        /// </summary>
        public uint WTSQueryUserTokenWin32(uint SessionId, ref IntPtr phToken) => WTSQueryUserToken(SessionId, ref phToken);

        /// <summary>
        /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error right
        /// after a false or zero return.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hSnapshot);

        /// <summary>
        /// Bound to the W entry point with Unicode strings, which matches the STARTUPINFO layout.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CreateProcessAsUserW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, string lpCommandLine,
            IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandle, uint dwCreationFlags,
            IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool CreateEnvironmentBlock(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

        [DllImport("advapi32.dll", EntryPoint = "DuplicateTokenEx", SetLastError = true)]
        private static extern bool DuplicateTokenEx(IntPtr ExistingTokenHandle, uint dwDesiredAccess, IntPtr lpThreadAttributes,
            int ImpersonationLevel, int TokenType, ref IntPtr DuplicateTokenHandle);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern int WTSEnumerateSessions(IntPtr hServer, int Reserved, int Version, ref IntPtr ppSessionInfo, ref int pCount);

        /// <summary>
        /// Declared without SetLastError, since this call reports no error code.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern uint WTSQueryUserToken(uint SessionId, ref IntPtr phToken);
    }
}
