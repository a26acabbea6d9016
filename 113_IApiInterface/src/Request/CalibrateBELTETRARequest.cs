/*
 * Defines the calibration request, whose only field of its own is SessionId, together with its
 * JSON envelope. BuildRequest casts the POS object, wraps it with the thread ID, and fills
 * IdentityData with POSID, APPID, CCTID, a timeout looked up by request name, and the thread ID.
 * It then returns the envelope. A failed cast or other exception yields null with INVALID_REQUEST
 * and isSendResponseToPos set.
 */
using static IApiInterface.Request.BeltetraJsonRequestBase;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
    #region CalibrateBELTETRARequest
    /// <summary>
    /// To Calibrate BELTETRA request
    /// </summary>
    [XmlRoot(ElementName = "CalibrateBELTETRARequest")]
    public class CalibrateBELTETRARequest : RequestBase
    {
        #region Request elements

        /// <summary>
        /// SessionId
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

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
                // The cast throws for any other request type, and the catch below turns that into
                // INVALID_REQUEST.
                CalibrateBELTETRAJsonRequest objCalibrateBELTETRARequest = new CalibrateBELTETRAJsonRequest()
                {
                    CalibrateBELTETRARequest = (CalibrateBELTETRARequest)objRequest,
                    AdditionalInfo = new AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                //To set Identity data from request
                objIdentityData.POSID = objCalibrateBELTETRARequest.CalibrateBELTETRARequest.POSID;
                objIdentityData.APPID = objCalibrateBELTETRARequest.CalibrateBELTETRARequest.APPID;
                objIdentityData.CCTID = objCalibrateBELTETRARequest.CalibrateBELTETRARequest.CCTID;
                // The timeout key is the literal request name, so it has to stay in step with the
                // name GetAesdkTimeout is given for this request.
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("CalibrateBELTETRARequest");
                objIdentityData.ThreadID = intThreadID;

                // Returning a non-null envelope without touching the ref outputs is how the caller
                // knows to send it on.
                return objCalibrateBELTETRARequest;
            }
            catch (Exception exp)
            {
                // The POS receives a generic invalid-request reply, and the exception message goes
                // only to the log.
                isSendResponseToPos = true;
                strResponseCode = AesdkResponseCode.INVALID_REQUEST;
                strResponseText = AesdkResponseText.INVALID_REQUEST;
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for CalibrateBELTETRARequest: " + exp.Message.ToString());
                return null;
            }
        }

        #endregion
    }
    #endregion

    #region CalibrateBELTETRAJsonRequest
    /// <summary>
    /// The envelope keys are fixed by JsonProperty, so the request is serialised under
    /// "CalibrateBELTETRARequest" beside "AdditionalInfo".
    /// </summary>
    public class CalibrateBELTETRAJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("CalibrateBELTETRARequest")]
        public CalibrateBELTETRARequest CalibrateBELTETRARequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }

    }
    #endregion
}
