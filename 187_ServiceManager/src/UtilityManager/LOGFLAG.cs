namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Log flags passed where a log call takes the client (thread) number: DEBUG logs under
    /// client 1, as the calls that give the number write it.
    /// </summary>
    public static class LOGFLAG
    {
        public const int DEBUG = 1;
    }
}
