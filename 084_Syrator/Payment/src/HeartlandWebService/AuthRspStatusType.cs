namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class AuthRspStatusType
    {
        public string RspCode { get; set; }

        public string RspText { get; set; }

        public string AuthCode { get; set; }

        public string AVSRsltCode { get; set; }

        public string CVVRsltCode { get; set; }

        public decimal AuthAmt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool AuthAmtSpecified { get; set; }

        public string RefNbr { get; set; }
    }
}
