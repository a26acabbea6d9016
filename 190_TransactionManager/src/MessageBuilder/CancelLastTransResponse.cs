/*
 * Builds the reply to a cancel-last-transaction request by reading the POSID from the request in
 * JSON or XML form and choosing the result from it. "02" and "03" each set their own fixed code
 * and text. Any other value leaves ResponseCode and ResponseText as the base constructor set them.
 */
using System;
using System.Xml.Serialization;
using ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "CancelLastTransResponse")]
    public class CancelLastTransResponse : APIResponseBaseClass
    {
        #region "Constructor"
        public CancelLastTransResponse() { }

        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public CancelLastTransResponse(bool IsTrainingMode,string strRequest)
            : base(true)
        {
            if (AESDK_CONFIG.ISJSON)
            {
                POSID = GlobalVar.getJSONTagValue(strRequest, "POSID");
            }
            else
            {
                // Uppercasing the whole request lets the tag match whatever its case, so the
                // extracted value also comes back uppercase.
                POSID = GlobalVar.Between(strRequest.ToUpper(), "<POSID>", "</POSID>");
            }

            if (POSID.Trim() == "02")
            {
                this.ResponseCode = "10222";
                this.ResponseText = "Transaction Not Found";
            }            
            else if (POSID.Trim() == "03")
            {
                this.ResponseCode = "30006";
                this.ResponseText = "FAILED";
            }
        }

        #endregion
    }
}
