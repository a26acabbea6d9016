namespace Pos.Register.Service
{
    /// <summary>
    /// Whether AWS is reachable, as IAwsConnectivityStatusService follows it.
    /// </summary>
    public enum AwsConnectivityStatus
    {
        Unknown = 0,
        Connected = 1,
        Disconnected = 2,
    }
}
