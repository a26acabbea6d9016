/*
 * Defines the request that cancels the last transaction, with its JSON envelope. BuildRequest
 * casts the POS object and wraps it with the thread ID. It fills in a missing Date or Time from
 * the local clock, copies POSID, APPID and CCTID plus a per-request timeout and the thread ID into
 * IdentityData, and returns the envelope. Any exception returns null with INVALID_REQUEST and
 * isSendResponseToPos set, so the caller replies to the POS directly.
 */
using static IApiInterface.Request.BeltetraJsonRequestBase;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
    #region CancelLastTransRequest

    /// <summary>
    /// Fields tagged with AdsdkSpec versions are SessionId and
    /// MatchTimestampWithPreviousTransTimestamp, and the others carry no version tag.
    /// </summary>
    [XmlRoot(ElementName = "CancelLastTransRequest")]
    public class CancelLastTransRequest : RequestBase
    {
        #region Request elements
        /// <summary>
        /// TransactionType
        /// </summary>
        public string TransactionType { get; set; }

        /// <summary>
        /// SessionId
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// TicketId
        /// </summary>
        public string GaldeNoTicketNum { get; set; }

        /// <summary>
        /// Transaction Identifier
        /// </summary>
        public string TransactionIdentifier { get; set; }

        /// <summary>
        /// Date
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Time
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// MidVoidReason
        /// </summary>
        public string MidVoidReason { get; set; }

        /// <summary>
        /// MatchTimestampWithPreviousTransTimestamp
        /// </summary>
        [AdsdkSpec(Version = "6.140")]
        public string MatchTimestampWithPreviousTransTimestamp { get; set; }

        #endregion

        #region BuildRequest
        /// <summary>
        /// Build request to send to device.
        /// </summary>
        /// <param name="objRequest">Request object received form POS</param>
        /// <param name="intThreadID">localintThreadId</param>
        /// <param name="objIdentityData">IdentityData nedded to retreive Timeout based on request</param>
        /// <returns>Request object to be send to PED DLL</returns>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                // The envelope holds the same request object, so the Date and Time defaults below
                // change what the POS sent, in place.
                CancelLastTransJsonRequest objCancelLastTransJsonRequest = new CancelLastTransJsonRequest()
                {
                    CancelLastTransRequest = (CancelLastTransRequest)objRequest,
                    AdditionalInfo = new AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                //To set Date and time if not set in request
                if (string.IsNullOrEmpty(objCancelLastTransJsonRequest.CancelLastTransRequest.Date))
                    objCancelLastTransJsonRequest.CancelLastTransRequest.Date = DateTime.Now.ToString("MMddyyyy");

                // Only null or empty fields are filled, and values from the POS are kept. Time
                // uses HHmmss, so 14:05:09 becomes "140509". Date above uses MMddyyyy, so month
                // 03, day 07 gives "0307" followed by the four-digit year.
                if (string.IsNullOrEmpty(objCancelLastTransJsonRequest.CancelLastTransRequest.Time))
                    objCancelLastTransJsonRequest.CancelLastTransRequest.Time = DateTime.Now.ToString("HHmmss");

                //To set Identity data from request
                objIdentityData.POSID = objCancelLastTransJsonRequest.CancelLastTransRequest.POSID;
                objIdentityData.APPID = objCancelLastTransJsonRequest.CancelLastTransRequest.APPID;
                objIdentityData.CCTID = objCancelLastTransJsonRequest.CancelLastTransRequest.CCTID;
                // The timeout is looked up by the literal request name "CancelLastTransRequest".
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("CancelLastTransRequest");
                objIdentityData.ThreadID = intThreadID;
                
                // A non-null return with the ref outputs untouched tells the caller to forward the
                // envelope.
                return objCancelLastTransJsonRequest;
            }
            catch (Exception exp)
            {
                // A failed cast or a failure while filling the defaults ends here with a generic
                // invalid-request reply.
                isSendResponseToPos = true;
                strResponseCode = AesdkResponseCode.INVALID_REQUEST;
                strResponseText = AesdkResponseText.INVALID_REQUEST;
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for CancelLastTransRequest: " + exp.Message.ToString());
                return null;
            }
        }
        #endregion
    }
    #endregion

    #region CancelLastTransJsonRequest
    /// <summary>
    /// JsonProperty fixes the outer keys, so the request is serialised under
    /// "CancelLastTransRequest" beside "AdditionalInfo".
    /// </summary>
    public class CancelLastTransJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("CancelLastTransRequest")]
        public CancelLastTransRequest CancelLastTransRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }

    }
    #endregion
}
