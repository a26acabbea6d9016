/*
 * Reads a reject message by scanning the direct children of the given element for RespGrp and
 * copying the text of its ErrorData and RespCode children. Names are matched by local name only,
 * so namespaces are ignored. Other elements are skipped, a missing element leaves its property
 * null, and a repeated one overwrites the earlier value.
 */
namespace Syrator.Gift.DrameMex.Responses
{
    #region

    using System.Xml.Linq;

    #endregion

    public class PrepaidRejectResponse
    {
        #region Fields

        private const string _prefix = "{{com/dramemex/Merchant/gmfV1}}";

        #endregion

        #region Constructors

        public PrepaidRejectResponse(XElement rejectResponseElement)
        {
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

        #endregion

        #region Properties

        public string ErrorData { get; set; }

        public string ResponseCode { get; set; }

        #endregion
    }
}
