namespace FormFactorManager.BTHandler
{
    /// <summary>
    /// The receipt/signature flag the card reader reports and the POS is given: 4 full receipt,
    /// 5 signature, nothing (0) a plain ARQC.
    /// </summary>
    public enum SignatureReceiptFlag
    {
        ARQC = 0,
        Decline = 1,
        ARQC_FullReceipt = 4,
        SignatureFlag = 5
    }
}
