namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class GiftCardReversalReqBlock1Type
    {
        public int GatewayTxnId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool GatewayTxnIdSpecified { get; set; }

        public long ClientTxnId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ClientTxnIdSpecified { get; set; }

        public decimal Amt { get; set; }
    }
}
