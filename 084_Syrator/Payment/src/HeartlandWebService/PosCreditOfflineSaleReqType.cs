namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosCreditOfflineSaleReqType
    {
        public CreditOfflineSaleReqBlock1Type Block1 { get; set; }
    }
}
