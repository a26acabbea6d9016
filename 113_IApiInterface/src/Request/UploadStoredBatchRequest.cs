/*
 * Builds the JSON payload for uploading a stored batch. BuildRequest wraps the incoming request in
 * UploadStoredBatchJsonRequest and adds the thread ID. It then settles the timeout and copies the
 * identity fields into the caller's IdentityData. Any failure becomes response code 40007 with a
 * null payload.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static IApiInterface.Request.BeltetraJsonRequestBase;

namespace IApiInterface.Request
{
    #region ---  Upload Request ---

    public class UploadStoredBatchRequest : RequestBase
    {

        #region --- Data Members ---
        public string BatchActionCode { get; set; }
        public string TimeOut { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        #endregion

        #region --- Public Method ---

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
               
                UploadStoredBatchJsonRequest uploadStoredBatchJsonRequest = new UploadStoredBatchJsonRequest();
                // The cast keeps the caller's own object, so the timeout change below alters it
                // too. A wrong type throws here, and a null request throws at the TimeOut read;
                // both land in the catch.
                uploadStoredBatchJsonRequest.UploadStoredBatchRequest = (UploadStoredBatchRequest)objRequest;

                uploadStoredBatchJsonRequest.AdditionalInfo = new AdditionalInfo()
                {
                    ThreadID = intThreadID.ToString()
                };
                int iTimeout;
                // Example: a TimeOut of "30" is sent onward as "28" while the identity keeps 30. A
                // missing or non-numeric value leaves TimeOut as it is and takes the configured
                // timeout for this request name.
                if(int.TryParse(uploadStoredBatchJsonRequest.UploadStoredBatchRequest.TimeOut, out iTimeout))
                {
                    uploadStoredBatchJsonRequest.UploadStoredBatchRequest.TimeOut = Convert.ToString((iTimeout - 2));
                    objIdentityData.Timeout = iTimeout;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("UploadStoredBatchRequest");
                }
                objIdentityData.POSID = uploadStoredBatchJsonRequest.UploadStoredBatchRequest.POSID;
                objIdentityData.APPID = uploadStoredBatchJsonRequest.UploadStoredBatchRequest.APPID;
                objIdentityData.CCTID = uploadStoredBatchJsonRequest.UploadStoredBatchRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;
                return uploadStoredBatchJsonRequest;
            }
            catch (Exception ex)
            {
                // A null return with this flag set signals failure, and the ref strings hold the
                // code and text to report.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for UploadStoredBatchRequest: " + ex.Message.ToString());
                return null;
            }
        }

        #endregion
    }

    public class UploadStoredBatchJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("UploadStoredBatchRequest")]
        public UploadStoredBatchRequest UploadStoredBatchRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
    #endregion
}
