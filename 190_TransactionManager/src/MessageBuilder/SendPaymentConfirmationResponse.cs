/*
 * Defines PaymentConfirmationResponse, which adds no members to APIBaseClass and differs from the
 * other confirmation types only in its root element name. The flag constructor sets fixed
 * inherited values, and clsPaymentConfirmationResponse wraps one instance.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "PaymentConfirmationResponse")]
    public class PaymentConfirmationResponse : APIBaseClass
    {
        public PaymentConfirmationResponse()
            : base()
        { }

        public PaymentConfirmationResponse(bool IsTrainingMode)
            : base()
        {
            POSID = "01";
            APPID = "04";
            CCTID = "06";
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
    }

    public class clsPaymentConfirmationResponse
    {
        public PaymentConfirmationResponse PaymentConfirmationResponse { get; set; }
    }
}
