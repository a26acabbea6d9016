/*
 * Builds the typed response for the POS, either from the terminal's JSON or from the code and text
 * alone. Each derived type names itself through T, so this one method serves every response class.
 * A parse failure is logged and replaced by a generic 40005 response.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UtilityManager;

namespace IApiInterface.Response
{
    /// <summary>
    /// Base of the responses the terminal sends back as they go to the POS: code "1" carries the
    /// terminal's {"&lt;ResponseName&gt;":{...}}; any other code is passed on with its text.
    /// Training mode approves without the terminal.
    /// </summary>
    public abstract class TerminalResponseBase<T> : ResponseBase where T : TerminalResponseBase<T>, new()
    {
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strResponseCode, string strResponseText)
        {
            string strName = typeof(T).Name;
            try
            {
                if (strResponseCode == "1")
                {
                    var serializer = JsonSerializer.Create(new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity?.AdsdkSpecVersion)
                    });
                    // For example, with T = SetLimitResponse the text
                    // {"SetLimitResponse":{"ReturnAmount":"5.00"}} yields a SetLimitResponse with
                    // ReturnAmount 5.00. If the key is missing, the indexer returns null, ToObject
                    // throws and control lands in the catch.
                    return JObject.Parse(strResponseText)[strName].ToObject<T>(serializer);
                }
                // For any other code nothing is parsed: the response gets the identity's ids plus
                // the given code and text.
                return new T
                {
                    POSID = objIdenitity?.POSID,
                    APPID = objIdenitity?.APPID,
                    CCTID = objIdenitity?.CCTID,
                    ResponseCode = strResponseCode,
                    ResponseText = strResponseText
                };
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building " + strName + ": " + ex.Message);
                return ApiHelper.BuildGenericResponseObject(strName, "40005", "Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            var request = objRequest as Request.RequestBase;
            // Training mode copies the ids from the request, or leaves them null when objRequest
            // is not a RequestBase.
            return new T
            {
                POSID = request?.POSID,
                APPID = request?.APPID,
                CCTID = request?.CCTID,
                ResponseCode = AesdkResponseCode.APPROVAL,
                ResponseText = "APPROVED - TRAINING MODE"
            };
        }
    }
}
