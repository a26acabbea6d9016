/*
 * Builds the reply to a set-static-IP-address command. When the return code is "1", BuildResponse
 * parses a SetStaticIPAddrJsonResponse and returns its inner object. Other codes are echoed with
 * the caller's identity ids, and exceptions become a logged, generic 40005 object. Training mode
 * picks its code from the request's POSID, writing the result first into this builder's own
 * ResponseCode and ResponseText and then copying them into a new response.
 */
using System;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    public class SetStaticIPAddrResponse: ResponseBase

    {
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    SetStaticIPAddrJsonResponse SetStaticIPAddrResponse = JsonConvert.DeserializeObject<SetStaticIPAddrJsonResponse>(strResponse,
                                                                          new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });

                    return SetStaticIPAddrResponse.SetStaticIPAddrResponse;
                }
                else
                {
                    SetStaticIPAddrResponse objSetSetStaticIPAddrRequestt = new SetStaticIPAddrResponse
                    {
                        POSID = objIdenitity?.POSID,
                        APPID = objIdenitity?.APPID,
                        CCTID = objIdenitity?.CCTID,
                        ResponseCode = strReturnCode,
                        ResponseText = strResponse
                    };

                    return objSetSetStaticIPAddrRequestt;
                }
                   

            }
            catch (Exception ex)
            {
                LogErrorMessage(UtilityManager.AesdkMethod.GetThreadID(intThreadId)
                           + "Error in building SetStaticIPAddrResponse: " + ex.Message);
                return UtilityManager.ApiHelper.BuildGenericResponseObject("SetStaticIPAddrResponse","40005","Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            var SetStaticIPAddrRequest = (IApiInterface.Request.SetStaticIPAddrRequest)objRequest;

            // POSID is trimmed first, so " 02 " also gets 40097 "BELTETRA IS BUSY", while "2" or
            // any other value is approved. A null POSID throws here.
            if (SetStaticIPAddrRequest.POSID.Trim() == "02")
            {
                // These assignments change this builder instance as well as the returned object,
                // so the code from the last training call stays on the instance.
                ResponseCode = "40097"; 
                ResponseText = "BELTETRA IS BUSY";
            }
            else
            {
                ResponseCode = "00000";
                ResponseText = "Approved - Training Mode";
            }

            var SetStaticIPAddrResponse = new SetStaticIPAddrResponse
            {
                POSID = SetStaticIPAddrRequest.POSID,
                APPID = SetStaticIPAddrRequest.APPID,
                CCTID = SetStaticIPAddrRequest.CCTID,
                ResponseCode = ResponseCode,
                ResponseText = ResponseText
            };

            return SetStaticIPAddrResponse;
        }
    }

    public class SetStaticIPAddrJsonResponse : BeltetraJsonResponseBase
    {
        
        /// <summary>
        /// There are no JsonProperty attributes here, so Json.NET matches the
        /// "SetStaticIPAddrResponse" and "AdditionalInfo" keys to these property names by its
        /// default name matching.
        /// </summary>
        public SetStaticIPAddrResponse SetStaticIPAddrResponse { get; set; }

        public BeltetraJsonResponseBase.AdditionalInfo AdditionalInfo { get; set; }
    }
}
