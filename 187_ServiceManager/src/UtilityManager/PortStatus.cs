namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// What ClFormFactorManager.CheckSocketConnected returns: 0 a reply came, 1 no connection.
    /// </summary>
    public enum PortStatus
    {
        BELTETRAPortConnected = 0,
        BELTETRAPortFailToConnect = 1
    }
}
