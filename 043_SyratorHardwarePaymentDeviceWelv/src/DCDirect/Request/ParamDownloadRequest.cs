/*
 * Parameter download request serialized under root TStream; its Admin element holds only the
 * shared transaction base fields.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request
{
    [XmlRoot(ElementName = "TStream")]
    public class ParamDownloadRequest : DCDirectBaseRequest
    {
        public AdministrativeTransactionRequest Admin { get; set; }
    }

    public class AdministrativeTransactionRequest : TransactionRequestBase
    {

    }
}
