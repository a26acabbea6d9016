using log4net;
using Newtonsoft.Json;
using System;
using System.Reflection;
using UtilityManager;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class ResponseBase.
    /// </summary>
    /// <seealso cref="IApiInterface.IAesdkResponse" />
    public abstract class ResponseBase : IAesdkResponse
    {
        /// <summary>
        /// The log
        /// </summary>
        public static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets or sets the posid.
        /// </summary>
        /// <value>
        /// The posid.
        /// </value>
        [JsonProperty(Order = -2)]
        public string POSID { get; set; }

        /// <summary>
        /// Gets or sets the appid.
        /// </summary>
        /// <value>
        /// The appid.
        /// </value>
        [JsonProperty(Order = -2)]
        public string APPID { get; set; }

        /// <summary>
        /// Gets or sets the cctid.
        /// </summary>
        /// <value>
        /// The cctid.
        /// </value>
        [JsonProperty(Order = -2)]
        public string CCTID { get; set; }

        /// <summary>
        /// Gets or sets the response code.
        /// </summary>
        /// <value>
        /// The response code.
        /// </value>
        public string ResponseCode { get; set; }

        /// <summary>
        /// Gets or sets the response text.
        /// </summary>
        /// <value>
        /// The response text.
        /// </value>
        public string ResponseText { get; set; }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public abstract object BuildTrainingModeResponse(object objRequest);

        /// <summary>
        /// Builds the response.
        /// </summary>
        /// <param name="objIdenitity">The object idenitity.</param>
        /// <param name="intThreadId">The int thread identifier.</param>
        /// <param name="strResponseCode">The string response code.</param>
        /// <param name="strResponseText">The string response text.</param>
        /// <returns>System.Object.</returns>
        public abstract object BuildResponse(IdentityData objIdenitity, int intThreadId, string strResponseCode, string strResponseText);

        /// <summary>
        /// Logs the information message.
        /// </summary>
        /// <param name="strMsg">The string MSG.</param>
        public void LogInfoMessage(string strMsg)
        {
            // All derived responses share one static logger, named after ResponseBase rather than
            // after each subclass.
            Log.Info(strMsg);
        }

        /// <summary>
        /// Logs the error message.
        /// </summary>
        /// <param name="strMsg">The string MSG.</param>
        public void LogErrorMessage(string strMsg)
        {
            // Every BuildResponse failure is written through this method before the generic 40005
            // object is returned.
            Log.Error(strMsg);
        }
    }
}
