/*
 * Device-info reply under POSResponse adding the device serial number and model to the base
 * fields.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("POSResponse")]
    public class FakePaySupportDeviceInfoResponse : FakePayBaseResponse
    {
        public string DeviceSerialNumber { get; set; }
        public string DeviceModel { get; set; }
    }
}
