namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosResponseVer10Transaction
    {
        [System.Xml.Serialization.XmlElement("CreditTxnEditRsp", typeof(AuthRspStatusType))]
        [System.Xml.Serialization.XmlElement("BatchCloseRsp", typeof(PosBatchCloseRspType))]
        [System.Xml.Serialization.XmlElement("ReportBatchSummaryRsp", typeof(PosReportBatchSummaryRspType))]
        [System.Xml.Serialization.XmlElement("CreditOfflineSaleRsp", typeof(AuthRspStatusType))]
        [System.Xml.Serialization.XmlElement("CreditReturnRsp", typeof(AuthRspStatusType))]
        [System.Xml.Serialization.XmlElement("CreditSaleRsp", typeof(AuthRspStatusType))]
        [System.Xml.Serialization.XmlElement("CreditVoidRsp", typeof(AuthRspStatusType))]
        [System.Xml.Serialization.XmlElement("GiftCardActivate", typeof(PosGiftCardActivateRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardDeactivate", typeof(PosGiftCardDeactivateRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardReversal", typeof(PosGiftCardReversalRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardReward", typeof(PosGiftCardRewardRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardSale", typeof(PosGiftCardSaleRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardVoid", typeof(PosGiftCardVoidRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardBalance", typeof(PosGiftCardBalanceRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardReplace", typeof(PosGiftCardReplaceRspType))]
        [System.Xml.Serialization.XmlElement("GiftCardAddValueRsp", typeof(PosGiftCardAddValueRspType))]
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }
    }
}
