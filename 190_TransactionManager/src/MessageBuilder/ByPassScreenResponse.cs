/*
 * Builds the serializable reply to a bypass-screen request. The constructor reads the POSID from
 * the raw request, as JSON or XML depending on AESDK_CONFIG.ISJSON. A POSID of "02" swaps in a
 * fixed response code and text.
 */
using System;
using System.Xml.Serialization;
using ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "ByPassScreenResponse")]
    public class ByPassScreenResponse : APIResponseBaseClass
    {

        #region "Constructor"

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to deserialize this type.
        /// </summary>
        public ByPassScreenResponse()
        { }

        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public ByPassScreenResponse(bool IsTrainingMode, string strRequest)
            : base(true)
        {                     

          if (AESDK_CONFIG.ISJSON)
            {
                POSID = GlobalVar.getJSONTagValue(strRequest, "POSID");
            }
            else
            {
                POSID = GlobalVar.Between(strRequest.ToUpper(), "<POSID>", "</POSID>");
            }

            if (POSID.Trim() == "02")
            {
                this.ResponseCode = "40097";
                this.ResponseText = "BELTETRA IS BUSY";
            }          
        }

        #endregion
    }
}
