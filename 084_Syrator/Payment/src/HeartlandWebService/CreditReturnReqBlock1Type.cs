namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class CreditReturnReqBlock1Type
    {
        public booleanType AllowDup { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AllowDupSpecified { get; set; }

        public decimal Amt { get; set; }

        public CardDataType CardData { get; set; }
    }
}
