/*
 * Starts a program inside the interactive user's session from a process that runs outside it. It
 * does this by getting that session's user token and calling CreateProcessAsUser through
 * _nativeMethods. LaunchProcess is the public entry point: it always starts Pos.Launcher.exe from
 * _bmsRootDirectory and passes it the real executable, working directory and arguments as quoted
 * tokens. StartProcessAsCurrentUser gets a primary token from GetSessionUserToken, builds that
 * user's environment block and creates the process on the user's default desktop. It then releases
 * the token, the environment block and the process handles, whatever the outcome. Failures inside
 * StartProcessAsCurrentUser are logged and returned as false rather than thrown.
 */
using System;
using System.Runtime.InteropServices;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using System.IO;
#pragma warning disable 1591
using System.Security.Principal;
using Syrator.Maintenance.WindowsService.Constants.NativeStructs;
using IO = System.IO;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    internal class TerminalLauncher : ILaunchAsCurrentUser
    {
        private readonly ILogger<TerminalLauncher> _logger;
        private readonly string _bmsRootDirectory;
        private const int CREATE_UNICODE_ENVIRONMENT = 0x00000400;
        private const int CREATE_NO_WINDOW = 0x08000000;

        private const int CREATE_NEW_CONSOLE = 0x00000010;

        /// <summary>
        /// Zero stands for the local server in the WTS calls.
        /// </summary>
        private static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

        /// <summary>
        /// Marks "no session found". WTSGetActiveConsoleSessionId returns this same value when no
        /// session is attached to the console, so one comparison covers both sources.
        /// </summary>
        private const uint INVALID_SESSION_ID = 0xFFFFFFFF;
        private readonly INativeMethods _nativeMethods;

        /// <summary>
        /// _bmsRootDirectory is the folder that the relative executable names given to
        /// StartProcessAsCurrentUser are resolved against.
        /// </summary>
        public TerminalLauncher(INativeMethods nativeMethods, string bmsRootDirectory, ILogger<TerminalLauncher> logger)
        {
            _bmsRootDirectory = bmsRootDirectory;
            _nativeMethods = nativeMethods;
            _logger = logger;
        }

        /// <summary>
        /// Writes a primary token for the active user session into phUserToken. Returns true only
        /// when both the token query and its duplication succeed; the caller owns the handle and
        /// must close it.
        /// </summary>
        private bool GetSessionUserToken(ref IntPtr phUserToken)
        {
            var bResult = false;
            var hImpersonationToken = IntPtr.Zero;
            uint activeSessionId = INVALID_SESSION_ID;
            var pSessionInfo = IntPtr.Zero;
            var sessionCount = 0;

            // Get the active session ID.
            if (_nativeMethods.WTSEnumerateSessionsWin32(WTS_CURRENT_SERVER_HANDLE, 0, 1, ref pSessionInfo, ref sessionCount) != 0)
            {
                // The session list is an unmanaged array, so it is walked by moving a pointer
                // forward by the size of one WTS_SESSION_INFO per element.
                var arrayElementSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                var current = pSessionInfo;

                for (var i = 0; i < sessionCount; i++)
                {
                    var si = (WTS_SESSION_INFO)Marshal.PtrToStructure(current, typeof(WTS_SESSION_INFO));
                    current += arrayElementSize;

                    // The loop does not stop at the first match, so when several sessions are
                    // active, the last one listed is used.
                    if (si.State == WTS_CONNECTSTATE_CLASS.WTSActive)
                    {
                        activeSessionId = si.SessionID;
                        _logger.LogDebug($@"User session found in WTSEnumerateSessionsWin32 , activeSessionId : {activeSessionId}");
                    }
                }
            }

            // If the enumeration found no active session, the session attached to the physical
            // console is tried instead.
            if (activeSessionId == INVALID_SESSION_ID)
            {
                _logger.LogDebug("User session not found in WTSEnumerateSessionsWin32 , retrieving sessionId from WTSGetActiveConsoleSessionIdWin32");
                activeSessionId = _nativeMethods.WTSGetActiveConsoleSessionIdWin32();

                if (activeSessionId != INVALID_SESSION_ID)
                {
                    _logger.LogDebug($@"Active session Id retrieved from WTSGetActiveConsoleSessionIdWin32 is : {activeSessionId}");
                }
            }

            // Get the user token for the active session.
            if (_nativeMethods.WTSQueryUserTokenWin32(activeSessionId, ref hImpersonationToken) != 0)
            {
                // Convert the impersonation token to a primary token
                bResult = _nativeMethods.DuplicateTokenExWin32(hImpersonationToken, 0, IntPtr.Zero,
                    (int)SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation,
                    (int)TOKEN_TYPE.TokenPrimary, ref phUserToken);

                // DuplicateTokenEx with TokenPrimary turns the impersonation token from
                // WTSQueryUserToken into the primary token that CreateProcessAsUser needs. Its
                // success alone decides the return value.
                var message = !bResult ? "Failed to convert the impersonation token to primary token" : "Converted impersonation token to a primary token";
                _logger.LogDebug(message);
                // Once duplicated, the impersonation token is no longer needed, and phUserToken
                // holds its own separate handle.
                _nativeMethods.CloseHandleWin32(hImpersonationToken);
            }

            // Stays false when the token query fails, for example when activeSessionId is still
            // INVALID_SESSION_ID.
            return bResult;
        }

        /// <summary>
        /// pathToExe is taken relative to _bmsRootDirectory; if it is absolute, Path.Combine
        /// returns it unchanged. visible chooses between a new console window and no window.
        /// </summary>
        private bool StartProcessAsCurrentUser(string pathToExe, string commandArguments, string workDir = null, bool visible = true)
        {
            _logger.LogInformation("Attempting to start " + pathToExe + " as current user.");

            IntPtr hUserToken = IntPtr.Zero;
            var startInfo = new STARTUPINFO();
            var procInfo = new PROCESS_INFORMATION();
            var pEnv = IntPtr.Zero;
            startInfo.cb = Marshal.SizeOf(typeof(STARTUPINFO));
            try
            {
                if (! GetSessionUserToken(ref hUserToken))
                {
                    var errorResult = Marshal.GetLastWin32Error();
                    _logger.LogWarning($@"Unable to get a user session token to start {pathToExe} as current user. Error: {errorResult}");
                    return false;
                }

                // Example: visible true gives 0x400 | 0x10 = 0x410, and visible false gives 0x400
                // | 0x08000000 = 0x08000400. CREATE_UNICODE_ENVIRONMENT is always set because the
                // block from CreateEnvironmentBlock is Unicode.
                uint dwCreationFlags = CREATE_UNICODE_ENVIRONMENT | (uint)(visible ? CREATE_NEW_CONSOLE : CREATE_NO_WINDOW);
                startInfo.wShowWindow = (short)(visible ? 5 : 0); // 5 = SW_SHOW;

                // Puts the new process on the default desktop of the interactive window station,
                // where the user can see it.
                startInfo.lpDesktop = "winsta0\\default";

                // The block is built from the user's token with inherit false, so the child gets
                // the user's variables rather than this process's.
                if (!_nativeMethods.CreateEnvironmentBlockWin32(ref pEnv, hUserToken, false))
                {
                    // This throw is caught below, logged and turned into false, and the finally
                    // block still releases the token.
                    throw new Exception("StartProcessAsCurrentUser: CreateEnvironmentBlock failed.");
                }

                var binaryPath = IO.Path.Combine(_bmsRootDirectory, pathToExe);

                // The binary path is quoted so that a root directory containing spaces stays one
                // token; commandArguments are appended as given. With a null workDir, the child
                // starts in this process's current directory.
                if (!_nativeMethods.CreateProcessAsUserWin32(hUserToken,
                    null, // Application Name
                    "\"" + binaryPath + "\" " + commandArguments, // Command Line
                    IntPtr.Zero,
                    IntPtr.Zero,
                    false,
                    dwCreationFlags,
                    pEnv,
                    workDir, // Working directory
                    ref startInfo,
                    out procInfo))
                {
                    var errorResult = Marshal.GetLastWin32Error();
                    _logger.LogWarning($@"Failed to start {pathToExe} as current user. Error:{errorResult}");
                    return false;
                }

                _logger.LogInformation("Started " + pathToExe + " as current user.");
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to start " + pathToExe + " as current user");
                return false;
            }
            finally
            {
                // On the early-return paths the procInfo handles are still zero. Closing them
                // after a successful start does not stop the child; the process is simply not
                // tracked after it starts.
                _nativeMethods.CloseHandleWin32(hUserToken);
                if (pEnv != IntPtr.Zero)
                {
                    _nativeMethods.DestroyEnvironmentBlockWin32(pEnv);
                }

                _nativeMethods.CloseHandleWin32(procInfo.hThread);
                _nativeMethods.CloseHandleWin32(procInfo.hProcess);
            }
        }

        /// <summary>
        /// Example: executablePath C:\App\a.exe, workingDirectory C:\App and args "-x", "y" produce
        /// the arguments "C:\App\a.exe" "C:\App" "-x y". So all args reach the launcher as a single
        /// quoted token, and an empty args array becomes "".
        /// </summary>
        public bool LaunchProcess(string executablePath, string workingDirectory, params string[] args)
        {
            var exec = "\"" + executablePath + "\"";
            var workDir = "\"" + workingDirectory + "\"";
            var arguments = "\"" + string.Join(" ", args) + "\"";

            return StartProcessAsCurrentUser("Pos.Launcher.exe", exec + " " + workDir + " " + arguments);
        }
    }
}
