namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosRequestVer10Transaction
    {
        [System.Xml.Serialization.XmlElement("CreditTxnEdit", typeof(PosCreditTxnEditReqType))]
        [System.Xml.Serialization.XmlElement("BatchClose", typeof(string))]
        [System.Xml.Serialization.XmlElement("ReportBatchSummary", typeof(PosReportBatchSummaryReqType))]
        [System.Xml.Serialization.XmlElement("CreditOfflineSale", typeof(PosCreditOfflineSaleReqType))]
        [System.Xml.Serialization.XmlElement("CreditReturn", typeof(PosCreditReturnReqType))]
        [System.Xml.Serialization.XmlElement("CreditSale", typeof(PosCreditSaleReqType))]
        [System.Xml.Serialization.XmlElement("CreditVoid", typeof(PosCreditVoidReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardActivate", typeof(PosGiftCardActivateReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardDeactivate", typeof(PosGiftCardDeactivateReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardReversal", typeof(PosGiftCardReversalReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardReward", typeof(PosGiftCardRewardReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardSale", typeof(PosGiftCardSaleReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardVoid", typeof(PosGiftCardVoidReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardBalance", typeof(PosGiftCardBalanceReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardReplace", typeof(PosGiftCardReplaceReqType))]
        [System.Xml.Serialization.XmlElement("GiftCardAddValueReq", typeof(PosGiftCardAddValueReqType))]
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }
}
