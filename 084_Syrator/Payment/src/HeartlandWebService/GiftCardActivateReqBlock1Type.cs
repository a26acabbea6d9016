namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class GiftCardActivateReqBlock1Type
    {
        public decimal Amt { get; set; }

        public currencyType Currency { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CurrencySpecified { get; set; }

        public GiftCardDataType CardData { get; set; }
    }
}
