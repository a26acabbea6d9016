namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        CreditTxnEdit,
        BatchClose,
        ReportBatchSummary,
        CreditOfflineSale,
        CreditReturn,
        CreditSale,
        CreditVoid,
        GiftCardActivate,
        GiftCardDeactivate,
        GiftCardReversal,
        GiftCardReward,
        GiftCardSale,
        GiftCardVoid,
        GiftCardBalance,
        GiftCardReplace,
        GiftCardAddValueReq,
    }
}
