namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class CreditSaleReqBlock1Type
    {
        public booleanType AllowDup { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AllowDupSpecified { get; set; }

        public booleanType AllowPartialAuth { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AllowPartialAuthSpecified { get; set; }

        public decimal Amt { get; set; }

        public decimal GratuityAmtInfo { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool GratuityAmtInfoSpecified { get; set; }

        public CardDataType CardData { get; set; }

        public CardHolderDataType CardHolderData { get; set; }

        public eCommerceType Ecommerce { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool EcommerceSpecified { get; set; }
    }
}
