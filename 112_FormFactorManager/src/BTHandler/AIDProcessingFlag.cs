namespace FormFactorManager.BTHandler
{
    /// <summary>
    /// The cardholder verification of an AID (numbered as ClConstants.CVMFlag) and the card type
    /// it leads to (numbered as ClConstants.AIDProcessingFlag).
    /// </summary>
    public enum AIDProcessingFlag
    {
        Credit = 1,
        Debit = 2,
        OnlinePin = 1,
        OfflinePin = 2,
        Signature = 3,
        NoCVM = 4,
        CDCVM = 5
    }
}
