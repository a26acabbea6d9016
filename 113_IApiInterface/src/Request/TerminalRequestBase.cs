/*
 * Fills the caller's IdentityData with the request's POS, app and CCT ids, the thread id and the
 * timeout, then builds the JSON message. If anything fails it returns null and sets the ref
 * outputs, so the caller answers the POS directly.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UtilityManager;

namespace IApiInterface.Request
{
    /// <summary>
    /// Base of the POS requests that go to the terminal as they came: the message is
    /// {"&lt;RequestName&gt;":{...},"AdditionalInfo":{"ThreadID":"n"}}, and the terminal's paired
    /// response is awaited for the request's timeout.
    /// </summary>
    public abstract class TerminalRequestBase : RequestBase
    {
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool sendResponseToPos)
        {
            try
            {
                var request = (RequestBase)objRequest;
                // The runtime type name, for example SessionRequest, is both the JSON key and the
                // name the timeout is looked up by.
                string strName = request.GetType().Name;
                objIdentityData.POSID = request.POSID;
                objIdentityData.APPID = request.APPID;
                objIdentityData.CCTID = request.CCTID;
                objIdentityData.ThreadID = intThreadID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout(strName);

                // Null properties are left out, so only the fields the POS set reach the terminal.
                var serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                return new JObject
                {
                    [strName] = JObject.FromObject(request, serializer),
                    ["AdditionalInfo"] = JObject.FromObject(new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() })
                };
            }
            catch (Exception ex)
            {
                // These outputs let the caller answer the POS with INVALID_REQUEST, and the null
                // return means no message was built.
                sendResponseToPos = true;
                strResponseCode = AesdkResponseCode.INVALID_REQUEST;
                strResponseText = AesdkResponseText.INVALID_REQUEST;
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadID) + "Error in BuildRequest for " + GetType().Name + ": " + ex.Message);
                return null;
            }
        }
    }
}
