namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// What ClSWCommunicator.StartListening (through ClFormFactorManager.InitSWCommunicator)
    /// returns: 0 listening, 1 the port could not be opened.
    /// </summary>
    public enum InitializationStatus
    {
        InitializationSuccess = 0,
        InitiailizationFail = 1
    }
}
