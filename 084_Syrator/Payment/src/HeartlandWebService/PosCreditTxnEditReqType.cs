namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosCreditTxnEditReqType
    {
        public int GatewayTxnId { get; set; }

        public decimal Amt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AmtSpecified { get; set; }

        public decimal GratuityAmtInfo { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool GratuityAmtInfoSpecified { get; set; }
    }
}
