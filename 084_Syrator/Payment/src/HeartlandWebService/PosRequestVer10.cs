namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosRequestVer10
    {
        public PosRequestVer10Header Header { get; set; }

        public PosRequestVer10Transaction Transaction { get; set; }
    }
}
