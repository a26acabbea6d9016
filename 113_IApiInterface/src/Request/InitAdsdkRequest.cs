/*
 * Forwards an InitAdsdkRequest unchanged. The request is wrapped with the thread ID for JSON
 * serialization. BuildRequest copies the request's POS, application and terminal IDs and the
 * thread ID into the identity data passed by reference. Any failure is answered to the POS as
 * 40007 with a null return.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    public class InitAdsdkRequest : RequestBase
    {
        public string ConfigFilePath { get; set; }
        public string ServerIP { get; set; }
        public string ServerPort { get; set; }

        [AdsdkSpec(Version = "6.113")]
        public String MerchantIdentifier { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public String StoreId { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public String TerminalId { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
        ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                InitAdsdkJsonRequest objInitAdsdkJsonRequest = new InitAdsdkJsonRequest();
                objInitAdsdkJsonRequest.InitAdsdkRequest = (InitAdsdkRequest)objRequest;
                objInitAdsdkJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };
                // Timeout is not assigned here, unlike in the other request types in this folder,
                // so identity data keeps whatever Timeout it already held.
                objIdentityData.POSID = objInitAdsdkJsonRequest.InitAdsdkRequest.POSID;
                objIdentityData.APPID = objInitAdsdkJsonRequest.InitAdsdkRequest.APPID;
                objIdentityData.CCTID = objInitAdsdkJsonRequest.InitAdsdkRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;
                return objInitAdsdkJsonRequest;

            }
            catch (Exception ex)
            {
                // A failed cast, or a null request that throws on POSID, ends here. The POS is
                // answered directly and nothing is forwarded.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for InitAdsdkRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    public class InitAdsdkJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("InitAdsdkRequest")]
        public InitAdsdkRequest InitAdsdkRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
