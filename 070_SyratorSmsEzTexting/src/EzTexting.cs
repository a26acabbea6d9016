/*
 * Sends one SMS per call by POSTing a form-encoded body of credentials, phone number and text to a
 * fixed HTTPS endpoint, then reading the whole response body as a result code. The constructor
 * parses the credentials once from a JSON string into EzTextingSettings, and any parse or
 * validation failure leaves them null. Send returns normally only when the body is exactly "1".
 * Every other outcome throws SmsException.
 */
using Syrator.Sms.EzTexting.Resources;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Syrator.Sms.EzTexting
{
    public class EzTexting : ISendSms
    {
        private readonly ILogger<EzTexting> _logger;

        /// <summary>
        /// These are the result code strings that the response body is compared against, and
        /// GetResponseText maps each of them to text in Messages.
        /// </summary>
        private static class ResultCode
        {
            internal const string CreditLimitReached = "-2";
            internal const string GlobalOptOut = "-104";
            internal const string InvalidCredentials = "-1";
            internal const string InvalidMessage = "-7";
            internal const string InvalidPhoneNumber = "-106";
            internal const string LocalOptOut = "-5";
            internal const string MessageSent = "1";
            internal const string UnknownError = "-10";
        }

        private const string ContentTypeValue = "application/x-www-form-urlencoded";
        private const string MethodValue = "POST";

        private static readonly Uri RequestUriValue = new Uri("https://app.eztexting.com/api/sending/");

        public EzTextingSettings EzTextingSettings { get; private set; }

        /// <summary>
        /// The constructor never throws on bad configuration: invalid JSON, or a missing user or
        /// password, is logged and leaves EzTextingSettings null. The JSON text "null" makes the
        /// IsValid call fail on a null reference, and the catch below handles that too.
        /// </summary>
        public EzTexting(String smsConfiguration, ILoggerFactory loggerFactory)
        {
            // A null factory falls back to a no-op logger, so later _logger calls need no null
            // check.
            _logger = loggerFactory?.CreateLogger<EzTexting>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<EzTexting>();
            try
            {
                EzTextingSettings = JsonConvert.DeserializeObject<EzTextingSettings>(smsConfiguration);

                if (!EzTextingSettings.IsValid())
                {
                    _logger
                        ?.LogError("Failed to parse EzTexting SMS settings");
                    EzTextingSettings = null;
                }
            }
            catch (Exception ex)
            {
                _logger
                       ?.LogError(ex, "Failed to parse EzTexting SMS settings");
            }
        }

        /// <summary>
        /// A known code becomes its Messages text. Any other body, such as "-3", is returned
        /// unchanged so the exception still shows it.
        /// </summary>
        private string GetResponseText(string resultCode)
        {
            switch (resultCode)
            {
                case ResultCode.CreditLimitReached:
                    return Messages.CreditLimitReached;
                case ResultCode.GlobalOptOut:
                    return Messages.GlobalOptOut;
                case ResultCode.InvalidCredentials:
                    return Messages.InvalidCredentials;
                case ResultCode.InvalidMessage:
                    return Messages.InvalidMessage;
                case ResultCode.InvalidPhoneNumber:
                    return Messages.InvalidPhoneNumber;
                case ResultCode.LocalOptOut:
                    return Messages.LocalOptOut;
                case ResultCode.MessageSent:
                    return Messages.MessageSent;
                case ResultCode.UnknownError:
                    return Messages.UnknownError;
                default:
                    return resultCode;
            }
        }

        public void Send(String phoneNumber, String text, String smsId)
        {
            String responseData = null;
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)
                    WebRequest.Create(RequestUriValue);
                webRequest.ContentType = ContentTypeValue;
                webRequest.Method = MethodValue;

                using (Stream requestStream = webRequest.GetRequestStream())
                {
                    // Each value is URL-encoded, so "+1 555" becomes "%2B1+555". When the settings
                    // are null, the user and pass fields go out empty.
                    var request = "user=" + WebUtility.UrlEncode(EzTextingSettings?.User) +
                                "&pass=" + WebUtility.UrlEncode(EzTextingSettings?.Password) +
                                "&phonenumber=" + WebUtility.UrlEncode(phoneNumber) +
                                "&message=" + WebUtility.UrlEncode(text);
                    byte[] shipBytes = Encoding.UTF8.GetBytes(request);
                    requestStream.Write(shipBytes, 0, shipBytes.Length);
                }

                // An HTTP error status makes GetResponse throw, and the catch below turns that
                // into SmsException.
                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (Stream responseStream = webResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            responseData = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A transport failure is logged and rethrown as SmsException carrying the full
                // exception text.
                _logger.LogError(ex, ex.Message);
                throw new SmsException(ex.ToString());
            }

            // The check sits outside the try, so this SmsException is neither logged nor wrapped
            // again. For example, a body of "-106" throws with Messages.InvalidPhoneNumber.
            if (responseData != ResultCode.MessageSent)
            {
                throw new SmsException(GetResponseText(responseData));
            }
        }
    }
}
