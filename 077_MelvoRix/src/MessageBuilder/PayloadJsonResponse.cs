/*
 * Decrypts incoming PayloadResponse envelopes and builds the encrypted reply to an earlier
 * PayloadJsonRequest. ProcessRequest uses the envelope's own EncFlag and DateTime for decryption.
 * BuildPayloadResponse reuses the request's EncFlag with a new timestamp, so the reply is
 * encrypted under the scheme the request used.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using UtilityManager;
using UtilityManager.SecurityManager;
using System;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Same fields as PayloadRequest except for the casing of FormFactorId, which the builder
    /// leaves unset.
    /// </summary>
    public class PayloadResponse
    {
        public string Payload { get; set; }
        public string DateTime { get; set; }
        public string FormFactorId { get; set; }
        public string EncFlag { get; set; }
        public string ApiName { get; set; }
    }

    /// <summary>
    /// Decrypts payload responses from the terminal and builds encrypted replies, with the BELTETRA
    /// serial number as the last encryption argument.
    /// </summary>
    public class PayloadJsonResponse : MessageBase
    {
        public PayloadResponse PayloadResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// Any failure, such as a missing PayloadResponse member, is logged and yields an empty
        /// string.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strDecryptedPayload = string.Empty;
            try
            {
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessPayloadResponse");
                PayloadJsonResponse objPayloadJsonResponse = JsonConvert.DeserializeObject<PayloadJsonResponse>(strRequest);
                strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, objPayloadJsonResponse.PayloadResponse.EncFlag, objPayloadJsonResponse.PayloadResponse.DateTime, objPayloadJsonResponse.PayloadResponse.Payload, string.Empty, AesdkConfig.BELTETRA_SERIAL_NUMBER);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessPayloadResponse- " + strDecryptedPayload.Length);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessPayloadResponse: " + ex.Message);
            }
            return strDecryptedPayload;
        }

        /// <summary>
        /// objPayloadJsonRequest must carry a PayloadRequest, such as the one
        /// PayloadJsonRequest.ProcessRequest hands back through its ref parameter. Without it, the
        /// resulting NullReferenceException lands in the catch.
        /// </summary>
        public string BuildPayloadResponse(int intThreadId, string strResponseName, string strResponse,PayloadJsonRequest objPayloadJsonRequest)
        {
            string strPayloadResponse = string.Empty;
            try
            {
                // A new 12-hour MMddyyyyhhmmss stamp, not the request's DateTime, is used both for
                // encryption and in the envelope.
                string strDateTime = DateTime.Now.ToString("MMddyyyyhhmmss");

                PayloadJsonResponse objPayloadJsonResponse = new PayloadJsonResponse()
                {
                    PayloadResponse = new PayloadResponse()
                    {
                        Payload = EncryptionManager.GetEncryptedData(intThreadId, objPayloadJsonRequest.PayloadRequest.EncFlag, strDateTime, strResponse, string.Empty, AesdkConfig.BELTETRA_SERIAL_NUMBER),
                        DateTime = strDateTime,
                        EncFlag = objPayloadJsonRequest.PayloadRequest.EncFlag,
                        ApiName = strResponseName
                    },
                    AdditionalInfo = new AdditionalInfo()
                    {
                        ThreadId = intThreadId.ToString()
                    }

                };
                // The reply's AdditionalInfo carries this call's thread id, not the one from the
                // request envelope.
                strPayloadResponse = JsonHelper.SerializeJson(objPayloadJsonResponse,false,false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of BuildPayloadResponse: " + strPayloadResponse.Length);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildPayloadResponse: " + ex.Message);
                // On failure an empty string is returned, not a JSON envelope.
                return string.Empty;
            }
            return strPayloadResponse;
        }
        private static readonly ILog Log = LogManager.GetLogger("PayloadResponse");
    }
}
