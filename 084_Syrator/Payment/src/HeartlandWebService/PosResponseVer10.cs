namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosResponseVer10
    {
        public PosResponseVer10Header Header { get; set; }

        public PosResponseVer10Transaction Transaction { get; set; }
    }
}
