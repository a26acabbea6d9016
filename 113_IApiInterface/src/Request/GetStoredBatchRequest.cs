/*
 * Forwards a stored-batch query unchanged. BuildRequest casts the incoming object and wraps it
 * with the thread ID for JSON serialization. It also records the request's POS, application and
 * terminal IDs and a timeout looked up by request name in the identity data, which the caller
 * receives by reference.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "GetStoredBatchRequest")]
    public class GetStoredBatchRequest : RequestBase
    {
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
           ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetStoredBatchJsonRequest objGetStoredBatchJsonRequest = new GetStoredBatchJsonRequest();
                // A failed cast, or a null request that throws on POSID below, ends in the catch
                // block.
                objGetStoredBatchJsonRequest.GetStoredBatchRequest = (GetStoredBatchRequest)objRequest;
                objGetStoredBatchJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };
                objIdentityData.POSID = objGetStoredBatchJsonRequest.GetStoredBatchRequest.POSID;
                objIdentityData.APPID = objGetStoredBatchJsonRequest.GetStoredBatchRequest.APPID;
                objIdentityData.CCTID = objGetStoredBatchJsonRequest.GetStoredBatchRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetStoredBatchRequest");
                objIdentityData.ThreadID = intThreadID;

                return objGetStoredBatchJsonRequest;

            }
            catch (Exception ex)
            {
                // On failure the POS is answered directly with 40007 and null is returned, so
                // nothing is forwarded.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetStoredBatchRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// In this JSON wrapper the request appears under the GetStoredBatchRequest key, next to an
    /// AdditionalInfo object that carries the thread ID.
    /// </summary>
    public class GetStoredBatchJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("GetStoredBatchRequest")]
        public GetStoredBatchRequest GetStoredBatchRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
