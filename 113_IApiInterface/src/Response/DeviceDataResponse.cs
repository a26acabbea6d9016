/*
 * A device data reply whose only field of its own, ButtonReturn, comes from the terminal's JSON.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "DeviceDataResponse")]
    public class DeviceDataResponse : TerminalResponseBase<DeviceDataResponse>
    {
        public string ButtonReturn { get; set; }
    }
}
