/*
 * A calibration reply holding a session id, read from the JSON under the key that matches the
 * class name.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "CalibrateBELTETRAResponse")]
    public class CalibrateBELTETRAResponse : TerminalResponseBase<CalibrateBELTETRAResponse>
    {
        public string SessionId { get; set; }
    }
}
