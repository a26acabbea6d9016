/*
 * Parameter download reply read from root RStream; with no attribute, PayAPIId binds to an element
 * named PayAPIId.
 */
using System.Xml.Serialization;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response
{
    [XmlRoot(ElementName = "RStream")]
    public class ParamDownloadResult : DCDirectBaseResponse
    {
        public string TranCode { get; set; }
        public string PayAPIId { get; set; }
    }
}
