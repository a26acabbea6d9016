/*
 * Native layout of one session record; WTSEnumerateSessions returns a block of these, one for each
 * session on the server.
 */
using System.Runtime.InteropServices;

namespace Syrator.Maintenance.WindowsService.Constants.NativeStructs
{
    /// <summary>
    /// One entry of WTSEnumerateSessions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WTS_SESSION_INFO
    {
        public uint SessionID;

        /// <summary>
        /// The station name is marshaled as a pointer to an ANSI string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string pWinStationName;

        public WTS_CONNECTSTATE_CLASS State;
    }
}
