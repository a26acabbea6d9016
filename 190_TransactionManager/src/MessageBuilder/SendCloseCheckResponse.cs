/*
 * Defines CloseCheckResponse, which has no members of its own, over APIBaseClass. The flag
 * constructor sets the inherited POSID, APPID, CCTID and result fields to fixed strings, and
 * clsCloseCheckResponse wraps one instance.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "CloseCheckResponse")]
    public class CloseCheckResponse : APIBaseClass
    {
        public CloseCheckResponse()
            : base()
        { }

        public CloseCheckResponse(bool IsTrainingMode)
            : base()
        {
            POSID = "01";
            APPID = "04";
            CCTID = "06";
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
    }

    public class clsCloseCheckResponse
    {
        public CloseCheckResponse CloseCheckResponse { get; set; }
    }
}
