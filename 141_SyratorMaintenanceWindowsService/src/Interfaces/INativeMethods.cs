/*
 * Wrappers over the Win32 calls used to start a process in a user's session. The sequence is to
 * find the active console session or enumerate sessions, query that session's user token,
 * duplicate the token, build an environment block, and create the process as that user. Then the
 * block and the handles are released, and each acquired handle or block has a matching release
 * method.
 */
using System;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface INativeMethods
    {
        bool CloseHandleWin32(IntPtr hSnapshot);

        bool CreateProcessAsUserWin32(IntPtr hToken, string lpApplicationName, string lpCommandLine,
           IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandle, uint dwCreationFlags,
           IntPtr lpEnvironment, string lpCurrentDirectory, ref Constants.NativeStructs.STARTUPINFO lpStartupInfo,
           out Constants.NativeStructs.PROCESS_INFORMATION lpProcessInformation);

        bool CreateEnvironmentBlockWin32(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit);

        bool DestroyEnvironmentBlockWin32(IntPtr lpEnvironment);

        bool DuplicateTokenExWin32(IntPtr ExistingTokenHandle, uint dwDesiredAccess, IntPtr lpThreadAttributes,
            int TokenType, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle);

        int WTSEnumerateSessionsWin32(IntPtr hServer, int Reserved, int Version, ref IntPtr ppSessionInfo, ref int pCount);

        uint WTSGetActiveConsoleSessionIdWin32();

        uint WTSQueryUserTokenWin32(uint SessionId, ref IntPtr phToken);
    }
}
