using log4net;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    /// <summary>
    /// Base of the POS requests: the fields every request carries and the building of the
    /// terminal message, which each request overrides.
    /// </summary>
    public abstract class RequestBase : IAesdkRequest
    {
        public static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [JsonProperty(Order = -2)]
        public string POSID { get; set; }

        [JsonProperty(Order = -2)]
        public string APPID { get; set; }

        [JsonProperty(Order = -2)]
        public string CCTID { get; set; }

        [JsonProperty(Order = -2)]
        public string ADSDKSpecVer { get; set; }

        [JsonProperty(Order = -2)]
        public string ClerkID { get; set; }

        public abstract object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool sendResponseToPos);

        public void LogInfoMessage(string strMsg)
        {
            Log.Info(strMsg);
        }

        public void LogErrorMessage(string strMsg)
        {
            Log.Error(strMsg);
        }
    }
}
