/*
 * Defines the encrypted payload envelope and the two conversions on it. ProcessRequest
 * deserializes an incoming envelope into the caller's ref variable and decrypts its Payload
 * through EncryptionManager, using the envelope's own EncFlag and DateTime. BuildPayloadRequest
 * does the reverse. It picks an EncFlag from the base64 setting and the request name, encrypts the
 * text with a fresh timestamp and serializes the envelope with the thread id. Both log failures
 * and return an empty string instead of throwing.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using UtilityManager;
using UtilityManager.SecurityManager;
#region comment
//decryption
//{
//"PayLoadRequest": {
//"Request": {
//"Payload": "15559864532935F84A0D320F32586DDBDD47A70985FC56A319E961ED1BF99FFC52F495AC181ECEB6FB4F788DE4B1AF27B68E129443AC4C400A836170E7441FA6",
//"DateTime": "06012017135733",
//"EncFlag": "04",
//"ApiName": "DataLayerApi",
//"Method": "GetData"
//            }
//        }
//}
#endregion comment

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// FormFactorID is never set by BuildPayloadRequest; the sample's Method member has no matching
    /// property here.
    /// </summary>
    public class PayloadRequest
    {
        public string Payload { get; set; }
        public string DateTime { get; set; }
        public string FormFactorID { get; set; }
        public string EncFlag { get; set; }
        public string ApiName { get; set; }
    }

    /// <summary>
    /// Not derived from MessageBase: its ProcessRequest takes an extra ref parameter to hand back
    /// the parsed envelope.
    /// </summary>
    public class PayloadJsonRequest
    {
        public PayloadRequest PayloadRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        public string ProcessRequest(int intThreadId, string strRequest,ref PayloadJsonRequest objRequest)
        {
            string strDecryptedPayload = string.Empty;
            
            try
            {
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessPayloadRequest");
                // Assigned before decryption, so the caller keeps the parsed envelope, and its
                // EncFlag for a later reply, even when decryption fails.
                objRequest = JsonConvert.DeserializeObject<PayloadJsonRequest>(strRequest);
               
                // The last two arguments are empty here, whereas PayloadJsonResponse passes the
                // BELTETRA serial number.
                strDecryptedPayload = EncryptionManager.GetDecryptedData(intThreadId, objRequest.PayloadRequest.EncFlag, objRequest.PayloadRequest.DateTime, objRequest.PayloadRequest.Payload, string.Empty,string.Empty);
                // Only the plaintext length is logged, not its content.
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessPayloadRequest- " + strDecryptedPayload.Length);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessPayloadRequest: " + ex.Message);
            }
            return strDecryptedPayload;
        }

        public string BuildPayloadRequest(int intThreadId,string strRequestName,string strRequest,string base64encryptionAllowed)
        {
            string strPayloadRequest = string.Empty;
            try
            {
                string strBase64encryptionAllowed=base64encryptionAllowed;
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In BuildPayloadRequest");
                // The same stamp is passed to the encryption and stored in DateTime, so decryption
                // can reuse it. hh is the 12-hour clock, so 13:05:09 and 01:05:09 both end in
                // 010509.
                string strDateTime = DateTime.Now.ToString("MMddyyyyhhmmss");
                PayloadJsonRequest objPayloadJsonRequest = null;
                // Only the exact string "1" selects the base64 flags. A name in the default-key
                // list, which is checked first, gets "05"; otherwise a name in the base64 list
                // gets "07". Any other setting, including null, uses "02" for every name.
                if (strBase64encryptionAllowed == "1")
                {
                    if (BeltetraFactory.SupportedBase64DefaultkeyEncryptionRequests.Contains(strRequestName))
                    {
                        objPayloadJsonRequest = new PayloadJsonRequest()
                        {
                            PayloadRequest = new PayloadRequest()
                            {
                                Payload = EncryptionManager.GetEncryptedData(intThreadId, "05", strDateTime, strRequest, string.Empty,string.Empty),
                                DateTime = strDateTime,
                                EncFlag = "05",
                                ApiName = strRequestName
                            },
                            AdditionalInfo = new AdditionalInfo()
                            {
                                ThreadId = intThreadId.ToString()
                            }

                        };
                    }
                    else if (BeltetraFactory.SupportedBase64EncryptionRequests.Contains(strRequestName))
                    {
                        objPayloadJsonRequest = new PayloadJsonRequest()
                        {
                            PayloadRequest = new PayloadRequest()
                            {
                                Payload = EncryptionManager.GetEncryptedData(intThreadId, "07", strDateTime, strRequest, string.Empty, string.Empty),
                                DateTime = strDateTime,
                                EncFlag = "07",
                                ApiName = strRequestName
                            },
                            AdditionalInfo = new AdditionalInfo()
                            {
                                ThreadId = intThreadId.ToString()
                            }

                        };
                    }
                }
                else
                {
                    objPayloadJsonRequest = new PayloadJsonRequest()
                    {
                        PayloadRequest = new PayloadRequest()
                        {
                            Payload = EncryptionManager.GetEncryptedData(intThreadId, "02", strDateTime, strRequest, string.Empty, string.Empty),
                            DateTime = strDateTime,
                            EncFlag = "02",
                            ApiName = strRequestName
                        },
                        AdditionalInfo = new AdditionalInfo()
                        {
                             ThreadId = intThreadId.ToString()
                        }


                    };
                }
                strPayloadRequest = JsonHelper.SerializeJson(objPayloadJsonRequest,false,false);
                // A failure anywhere leaves strPayloadRequest empty, since it is assigned only by
                // the final serialization.
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of BuildPayloadRequest- " + strPayloadRequest.Length);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildPayloadRequest: " + ex.Message);
            }
            return strPayloadRequest;
        }
        private static readonly ILog Log = LogManager.GetLogger("PayloadRequest");
    }
}
