/*
 * Defines the bypass-screen request sent by the POS and turns it into a JSON envelope for the
 * device. BuildRequest casts the incoming object, normalises LanguageIndicator through
 * AesdkMethod.SetLanguageIndicator, and copies POSID, APPID and CCTID with a per-request timeout
 * and thread ID into the caller's IdentityData. It then returns the envelope. On any exception it
 * returns null and sets INVALID_REQUEST with isSendResponseToPos, so the caller replies to the POS
 * instead of sending to the device.
 */
#region NameSpaceReferences
using static IApiInterface.Request.BeltetraJsonRequestBase;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;
#endregion

namespace IApiInterface.Request
{
    #region ByPassScreenRequest
    /// <summary>
    /// XmlRoot sets the element name used when this request arrives as XML.
    /// </summary>
    [XmlRoot(ElementName = "ByPassScreenRequest")]
    public class ByPassScreenRequest : RequestBase
    {
        #region Request elements

        /// <summary>
        /// ByPassReason
        /// </summary>
        public string ByPassReason { get; set; }

        /// <summary>
        /// ByPassOptions
        /// </summary>
        public string ByPassOptions { get; set; }

        /// <summary>
        /// SessionId
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Language
        /// </summary>
        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }

        #endregion
        #region BuildRequest
        /// <summary>
        /// Build request to send to device.
        /// </summary>
        /// <param name="objRequest">Request object received form POS</param>
        /// <param name="intThreadID">local intThreadId</param>
        /// <param name="objIdentityData">IdentityData nedded to retreive Timeout based on request</param>
        /// <returns>Request object to be send to PED DLL</returns>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                ByPassScreenJsonRequest objByPassScreenRequest = new ByPassScreenJsonRequest()
                {
                    ByPassScreenRequest = (ByPassScreenRequest)objRequest,
                    AdditionalInfo = new AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                // The language value is overwritten on the request object itself, and the envelope
                // holds that same reference, so the normalised value is what gets sent.
                objByPassScreenRequest.ByPassScreenRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objByPassScreenRequest.ByPassScreenRequest.LanguageIndicator);
                //To set Identity data from request
                objIdentityData.POSID = objByPassScreenRequest.ByPassScreenRequest.POSID;
                objIdentityData.APPID = objByPassScreenRequest.ByPassScreenRequest.APPID;
                objIdentityData.CCTID = objByPassScreenRequest.ByPassScreenRequest.CCTID;

                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("ByPassScreenRequest");
                objIdentityData.ThreadID = intThreadID;
                // On success isSendResponseToPos and the response code and text are left
                // untouched, which tells the caller to forward the envelope.
                return objByPassScreenRequest;
            }
            catch (Exception exp)
            {
                // A failed cast of objRequest also ends here.
                isSendResponseToPos = true;
                strResponseCode = AesdkResponseCode.INVALID_REQUEST;
                strResponseText = AesdkResponseText.INVALID_REQUEST;
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for ByPassScreenRequest: " + exp.Message.ToString());
                return null;
            }
        }
        #endregion
    }
    #endregion

    #region ByPassScreenJsonRequest
    /// <summary>
    /// JsonProperty fixes the outer keys, so the request sits under "ByPassScreenRequest" next to
    /// "AdditionalInfo" carrying the thread ID.
    /// </summary>
    public class ByPassScreenJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("ByPassScreenRequest")]
        public ByPassScreenRequest ByPassScreenRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }

    }
    #endregion
}
