/*
 * Defines CheckConfirmationResponse on top of APIBaseClass rather than APIResponseBaseClass. Both
 * constructors call the parameterless base constructor, and the flag one then sets fixed header
 * and result values.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "CheckConfirmationResponse")]
    public class CheckConfirmationResponse : APIBaseClass
    {
        public CheckConfirmationResponse()
            : base()
        { }

        public CheckConfirmationResponse(bool IsTrainingMode)
            : base()
        {
            POSID = "01";
            APPID = "04";
            CCTID = "06";
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
    }

    public class clsCheckConfirmationResponse
    {
        public CheckConfirmationResponse CheckConfirmationResponse { get; set; }
    }
}
