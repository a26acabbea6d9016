namespace Syrator.Hardware
{
    /// <summary>
    /// The line status numbers (0 to 4) that a Rochelle caller ID unit reports in its
    /// "status,line" messages.
    /// </summary>
    public enum StatusCode : byte
    {
        OnHook = 0,
        OffHook = 1,
        RingingPhoneLine = 2,
        ActivationError = 3,
        OutOfArea = 4
    }
}
