/*
 * Defines the POSFeaturedListResponse XML body. POSFeatureListFlags, Status and StatusCode have no
 * XmlElement attribute, so XmlSerializer writes them as elements named after the properties.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "POSFeaturedListResponse")]
    public class POSFeaturedListResponse : APIResponseBaseClass
    {
        public string POSFeatureListFlags { get; set; }
        public string Status { get; set; }
        public string StatusCode { get; set; }
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public POSFeaturedListResponse()
            : base()
        { }

        public POSFeaturedListResponse(bool IsTrainingMode,string strRequest)
            : base(true)
        {
            // Only the flags string is set. Status, StatusCode and SessionId stay null and are
            // omitted.
            POSFeatureListFlags = "00000000000";
        }
    }
}
