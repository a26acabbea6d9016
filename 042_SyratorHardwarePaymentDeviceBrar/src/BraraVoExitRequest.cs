/*
 * Member-less request whose only content is its ExitAdsdkRequest root element.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [XmlRoot("ExitAdsdkRequest")]
    public class BraraVoExitRequest : BraraVoBaseRequest {}
}
