namespace ServiceManager.LoggerManager
{
    /// <summary>
    /// The log number Logger's writers take: the single (main) log is 1.
    /// </summary>
    public enum LoggerType
    {
        SINGLE_LOG = 1
    }
}
