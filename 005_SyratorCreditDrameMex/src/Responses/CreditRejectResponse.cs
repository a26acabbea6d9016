/*
 * Reads a processor reject reply by scanning the root's RespGrp children for ErrorData and
 * RespCode. Elements are matched by local name, so any namespace is accepted.
 */
namespace Syrator.Credit.DrameMex.Responses
{
    #region

    using System.Xml.Linq;

    #endregion

    /// <summary>
    /// Reads the result code and error text from a processor reject reply.
    /// </summary>
    public class CreditRejectResponse
    {
        public CreditRejectResponse(XElement rejectResponseElement)
        {
            // Other elements are ignored. When a group or field repeats, the last value read wins,
            // and a missing field leaves its property null.
            foreach (var childElement in rejectResponseElement.Elements())
                if (childElement.Name.LocalName == "RespGrp")
                    foreach (var rejectChildElement in childElement.Elements())
                        switch (rejectChildElement.Name.LocalName)
                        {
                            case "ErrorData":
                                ErrorData = rejectChildElement.Value;
                                break;
                            case "RespCode":
                                ResponseCode = rejectChildElement.Value;
                                break;
                        }
        }

        public string ErrorData { get; set; }

        public string ResponseCode { get; set; }
    }
}
