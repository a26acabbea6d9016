using System;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class LoyaltyPassData.
    /// </summary>
    [XmlRoot(ElementName = "LoyaltyPassData")]
    public class LoyaltyPassData
    {
        /// <summary>
        /// Gets or sets the LoyaltyToken.
        /// </summary>
        /// <value>
        /// The LoyaltyToken.
        /// </value>
        [AdsdkSpecAttribute(Version = "6.12")]
        public string LoyaltyToken { get; set; }

        /// <summary>
        /// Gets or sets the PASSData.
        /// </summary>
        /// <value>
        /// The PASSData.
        /// </value>
        [AdsdkSpecAttribute(Version = "6.12")]
        public string PASSData { get; set; }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        /// <value>
        /// The Status.
        /// </value>
        [AdsdkSpecAttribute(Version = "6.12")]
        public string Status { get; set; }
    }
}
