/*
 * Turns the raw reply of a stored-batch upload into an UploadStoredBatchResponse, or builds a
 * canned one in training mode. BuildResponse first clears a shared in-progress flag. For return
 * code "1" it deserializes the reply as the UploadStoredBatchJsonResponse envelope and returns the
 * inner object. Any other code is echoed back with the identity fields and the raw text. Any
 * exception yields a generic error object instead.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "UploadStoredBatchResponse")]
    public class UploadStoredBatchResponse : ResponseBase
    {
        public string ApprovedCount { get; set; }
        public string DeclinedCount { get; set; }
        public string PendingCount { get; set; }
        public string PendingReason { get; set; }
        public string CreditSettlementStatus { get; set; }
        public string DebitSettlementStatus { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                // The flag is cleared before anything can fail, so it is reset for every return
                // code and even when parsing later throws.
                AesdkVariable.IsUploadStoreBatchApiInProgress = false;

                if (strReturnCode == "1")
                {
                    // Only here is objIdenitity dereferenced without ?., so a null identity throws
                    // and falls to the catch. If the envelope lacks the
                    // "UploadStoredBatchResponse" key, the method returns null rather than
                    // throwing.
                    var objUploadStoreBatchResponse = JsonConvert.DeserializeObject<UploadStoredBatchJsonResponse>(strResponse, new JsonSerializerSettings
                    {
                        ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion, false)
                    });
                    return objUploadStoreBatchResponse.UploadStoredBatchResponse;
                }
                else
                {
                    // Any other return code, e.g. "0", becomes ResponseCode, with the raw reply
                    // text as ResponseText and null IDs if the identity is null.
                    return new UploadStoredBatchResponse
                    {
                        POSID = objIdenitity?.POSID,
                        APPID = objIdenitity?.APPID,
                        CCTID = objIdenitity?.CCTID,
                        ResponseCode = strReturnCode,
                        ResponseText = strResponse
                    };
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building UploadStoredBatchResponse: " + ex.Message);
                return ApiHelper.BuildGenericResponseObject("UploadStoredBatchResponse", "40005", "Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            // This is a direct cast, so any other request type throws InvalidCastException, which
            // this method does not catch. A null request fails at POSID.
            IApiInterface.Request.UploadStoredBatchRequest objTransderRequest = (IApiInterface.Request.UploadStoredBatchRequest)objRequest;
            return new UploadStoredBatchResponse
            {
                POSID = objTransderRequest.POSID,
                APPID = objTransderRequest.APPID,
                CCTID = objTransderRequest.CCTID,
                ApprovedCount = "10",
                DeclinedCount = string.Empty,
                PendingCount = string.Empty,
                PendingReason = string.Empty,
                CreditSettlementStatus = string.Empty,
                DebitSettlementStatus = string.Empty,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };
        }
    }
    public class UploadStoredBatchJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty("UploadStoredBatchResponse")]
        public UploadStoredBatchResponse UploadStoredBatchResponse { get; set; }

        [JsonProperty("AdditionalInfo")]
        public BeltetraJsonResponseBase.AdditionalInfo AdditionalInfo { get; set; }
    }
}
