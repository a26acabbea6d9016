namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway", IncludeInSchema = false)]
    public enum ItemChoiceType2
    {
        CreditTxnEditRsp,
        BatchCloseRsp,
        ReportBatchSummaryRsp,
        CreditOfflineSaleRsp,
        CreditReturnRsp,
        CreditSaleRsp,
        CreditVoidRsp,
        GiftCardActivate,
        GiftCardDeactivate,
        GiftCardReversal,
        GiftCardReward,
        GiftCardSale,
        GiftCardVoid,
        GiftCardBalance,
        GiftCardReplace,
        GiftCardAddValueRsp,
    }
}
