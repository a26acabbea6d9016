namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosRequestVer10Header
    {
        public int SiteId { get; set; }

        public int DeviceId { get; set; }

        public int LicenseId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
