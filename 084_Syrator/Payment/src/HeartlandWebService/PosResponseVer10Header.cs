namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosResponseVer10Header
    {
        public int GatewayTxnId { get; set; }

        public int GatewayRspCode { get; set; }

        public string GatewayRspMsg { get; set; }
    }
}
