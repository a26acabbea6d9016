namespace Syrator.Maintenance.WindowsService.Constants.NativeStructs
{
    /// <summary>
    /// Connection state of a terminal services session.
    /// </summary>
    public enum WTS_CONNECTSTATE_CLASS
    {
        WTSActive,
        WTSConnected,
        WTSConnectQuery,
        WTSShadow,
        WTSDisconnected,
        WTSIdle,
        WTSListen,
        WTSReset,
        WTSDown,
        WTSInit
    }
}
