namespace Syrator.Credit.Hypercom.HypercomWebService
{
    /// <summary>
    /// The gateway's answer: Result 0 is approved; Message, AuthCode, PNRef (the gateway's
    /// reference), HostCode and ExtData (name=value pairs) as the gateway fills them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:syrator:hypercom:smartpayments")]
    public class Response
    {
        public int Result { get; set; }
        public string Message { get; set; }
        public string AuthCode { get; set; }
        public string PNRef { get; set; }
        public string HostCode { get; set; }
        public string ExtData { get; set; }
    }
}
