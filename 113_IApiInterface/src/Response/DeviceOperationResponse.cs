/*
 * A device operation reply that carries the session id alongside the base response fields.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "DeviceOperationResponse")]
    public class DeviceOperationResponse : TerminalResponseBase<DeviceOperationResponse>
    {
        public string SessionId { get; set; }
    }
}
