namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Whether a lane switches its terminal link from serial to TCP.
    /// </summary>
    public enum SwitchOverFlag
    {
        NoSwitchOver,
        SerialToTcp,
        SharedMode,
        SwitchOver
    }
}
