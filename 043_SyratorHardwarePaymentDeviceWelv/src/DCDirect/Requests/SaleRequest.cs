/*
 * Request body for a sale, serialized under a TStream root element holding one Transaction
 * element.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Requests
{
    [XmlRoot(ElementName = "TStream")]
    public class SaleRequest : DCDirectBaseRequest
    {
        public Transaction Transaction { get; set; }
    }
}
