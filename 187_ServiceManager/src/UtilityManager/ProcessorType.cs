namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// The card processor behind the host (AESDK_CONFIG processor mode), numbered as
    /// ClConstants.ProcessorMode; Quarevo stands in the first place.
    /// </summary>
    public enum ProcessorType
    {
        Quarevo = 1,
        TSYS = 2,
        Chase = 3,
        Elavon = 4,
        Cardnet = 5,
        Moneris = 6
    }
}
