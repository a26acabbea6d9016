namespace TransactionManager.MessageBuilder
{
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Response fields added from the ServerResponse Object are kept in
    /// this class. This class should always be extended by you custom class
    /// and all API request object should extend this class.
    /// </summary>
    public class APIBaseClass
    {
        /// <summary>
        /// POSID which was sent in request
        /// </summary>
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }

        /// <summary>
        /// ApplicationID which was sent in request
        /// </summary>
        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }

        /// <summary>
        /// CCTID which was sent in request
        /// </summary>
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }

        /// <summary>
        /// ClerkID which was sent in request
        /// </summary>
        [XmlElement(ElementName = "ClerkID")]
        public string ClerkID { get; set; }

        /// <summary>
        /// ResponseCode from the webservice is assigned to the property
        /// </summary>
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }

        /// <summary>
        /// ResponseText from the webservice is assigned to the property.
        /// </summary>
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }      
    }
}
