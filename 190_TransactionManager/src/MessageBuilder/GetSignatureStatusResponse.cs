/*
 * Reply to a signature-status request. The training-mode constructor fills SignatureData with a
 * fixed literal, so every reply built that way carries the same value whatever was asked.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "GetSignatureStatusResponse")]
    public class GetSignatureStatusResponse : APIResponseBaseClass
    {
		[XmlElement(ElementName="SignatureData")]
		public string SignatureData { get; set; }

        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        #region "Constructor"

        /// <summary>
        /// The parameterless constructor, which XmlSerializer needs, leaves SignatureData null.
        /// </summary>
        public GetSignatureStatusResponse() { }

        public GetSignatureStatusResponse(bool IsTrainingMode) : base (true)
        {           

            this.SignatureData = "42745346803569478469704984274534680356947846970498";
        }

        #endregion       
    }
}
