/*
 * Wraps the loyalty service's HTTP API for the point of sale. Each public method builds one
 * FenletecRequest against a base URL, sets its method, headers and parameters, and deserializes
 * the reply into a typed response. Most calls use the POS base URL. StoreReceiptDetails alone uses
 * the second URL, and it flattens its request into parameters through reflection, backed by a
 * static property cache shared by all instances. Methods map chosen HTTP codes of a
 * FenletecWebException to a null result, an error response or a LoyaltyException with a resource
 * message, and let other failures propagate. The instance holds only configuration, so calls need
 * no particular order.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec.Properties;
using Pos.Loyalty.Fenletec.Response;
using Pos.Utilities;
using LocalRequestInfo = Pos.Loyalty.Core.LocalRequestInfo;

namespace Pos.Loyalty.Fenletec.Client
{

    public class FenletecClient : IFenletecClient
    {
        /// <summary>
        /// Applied to the process-wide ServicePointManager default in the constructor, so it
        /// affects every HTTP connection in the process, not just this client's.
        /// </summary>
        private const int  MAX_CONNECTIONS_LIMIT = 20;
        
        private readonly string _posUrl;
        private readonly string _islUrl;
        private readonly string _locationKey;
        private readonly ILogger _log;
        private readonly int _timeoutSeconds;

        public const string META = "meta";

        /// <summary>
        /// Status polls use this fixed 3-second timeout instead of the configured _timeoutSeconds.
        /// </summary>
        private readonly int _getPaymentStatusTimeoutSeconds = 3;

        public FenletecClient(string posUrl, string islUrl, string locationKey, int timeoutSeconds, ILogger log)
        {
            _posUrl = Guard.ArgumentNotNull(posUrl, nameof(posUrl));
            _islUrl = Guard.ArgumentNotNull(islUrl, nameof(islUrl));
            _locationKey = Guard.ArgumentNotNull(locationKey, nameof(locationKey));
            _log = log;
            _timeoutSeconds = timeoutSeconds;

            if (!_posUrl.EndsWith("/")) {
                _posUrl += "/";
            }

            if (!_islUrl.EndsWith("/")) {
                _islUrl += "/";
            }

            ServicePointManager.DefaultConnectionLimit = MAX_CONNECTIONS_LIMIT;

            // The location key is written as *** so the credential stays out of logs. The URLs
            // logged are the arguments as passed, before the slash was appended.
            _log?.LogInformation($"FenletecClient initialized:{LoyaltyProviderHelper.NL}" +
                $"Pos URL: {posUrl}{LoyaltyProviderHelper.NL}" +
                $"Isl URL: {islUrl}{LoyaltyProviderHelper.NL}" +
                $"Location key: ***{LoyaltyProviderHelper.NL}" +
                $"Timeout(sec): {timeoutSeconds}{LoyaltyProviderHelper.NL}");
        }

        /// <summary>
        /// Only errors the exception marks as 40x are turned into a null result, so callers must
        /// handle null. Any other failure propagates.
        /// </summary>
        public CreateCheckInResponse CreateCheckIn(CreateCheckInRequest request, LocalRequestInfo info)
        {
            try
            {
                return new FenletecRequest(_posUrl, "checkins", request, _log, _timeoutSeconds, info).GetResponse<CreateCheckInResponse>();
            }
            catch (FenletecWebException e) when (e.Is40xWebException)
            {
                _log?.LogError("FenletecClient loyalty error: ", e);
                return null;
            }

        }

        public RedemptionResponse CreateRedemption(CreateRedemptionRequest request, LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, "redemptions", request, _log, _timeoutSeconds, info).GetResponse<RedemptionResponse>();
        }


        public UserInfoResponse CreateUser(CreateUserRequest request, LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, "users", request, _log, _timeoutSeconds, info).GetResponse<UserInfoResponse>();
        }

        /// <summary>
        /// Payment endpoints send the location key as an Authorization token header, while lookup
        /// endpoints pass it as a location_key parameter.
        /// </summary>
        public PostPaymentResponse PostPayment(PostPaymentRequest request, LocalRequestInfo info)
        {
            try
            {
                var response = new FenletecRequest(_posUrl, "payments", request, _log, _timeoutSeconds, info)
                    .AddHeader("Authorization", $"Token token={_locationKey}").GetResponse<PostPaymentResponse>();

                return response;
            }
            catch (FenletecWebException ex)
            {
                // On a web error the exception's message is the reply body, which often holds the
                // same JSON shape as a successful reply. It is parsed into a response so callers
                // read Error instead of catching.
                _log?.LogError("FenletecClient, FenletecWebException: ", ex);
                return ParsePostPaymentExceptionMessage(ex.Message);
            }
            catch (Exception e) {
                _log?.LogError("FenletecClient loyalty error: ", e);
                return new PostPaymentResponse { Error = Properties.Resources.Fenletec_PaymentError };
            }
        }

        public UpdatePaymentResponse UpdatePayment(UpdatePaymentRequest request, string paymentReferenceId, LocalRequestInfo info)
        {
            // The request is built outside the try, so only failures from GetResponse reach the
            // 404 filter below.
            var fenletecRequest = new FenletecRequest(_posUrl, "payments", request, _log, _timeoutSeconds, info)
                .SetMethod("PUT")
                .AddHeader("Authorization", $"Token token={_locationKey}")
                .AddParameter("payment_reference_id", paymentReferenceId);

            try
            {
                // A 404 is reported as PaymentNotFound; every other error propagates unchanged.
                return fenletecRequest.GetResponse<UpdatePaymentResponse>();
            }
            catch (FenletecWebException we) when (Is404WebException(we))
            {
                _log?.LogError("FenletecClient loyalty error: ", we);
                throw new LoyaltyException(Properties.Resources.PaymentNotFound);
            }
        }

        public GetLocationConfigurationResponse GetLocationConfiguration(LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, "locations/configuration", _log, _timeoutSeconds, info)
                .AddParameter("location_key", _locationKey).GetResponse<GetLocationConfigurationResponse>();
        }

        public GetPaymentStatusResponse GetPaymentStatus(string paymentReferenceId, LocalRequestInfo info)
        {
            var responses = new FenletecRequest(_posUrl, "payments/status", _log, _getPaymentStatusTimeoutSeconds, info)
                .AddParameter("payment_reference_id", paymentReferenceId)
                .AddHeader("Authorization", $"Token token={_locationKey}")
                .GetResponse<System.Collections.Generic.List<GetPaymentStatusResponse>>();
            // The status endpoint replies with a list even when queried by one reference id. The
            // first entry is returned, or null when the list is empty.
            return responses.FirstOrDefault();
        }

        public System.Collections.Generic.List<GetPaymentStatusResponse> GetPaymentStatus(DateTime paymentDate, LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, "payments/status", _log, _getPaymentStatusTimeoutSeconds, info)
                .AddParameter("payment_date", FenletecRequest.FormatReceiptTimestamp(paymentDate))
                .AddHeader("Authorization", $"Token token={_locationKey}")
                .GetResponse<System.Collections.Generic.List<GetPaymentStatusResponse>>();
        }

        // FenletecRequest turns the service's error replies into FenletecWebException.
        private bool Is404WebException(FenletecWebException exception)
        {
            return exception.HttpCode == (int)HttpStatusCode.NotFound;
        }

        /// <summary>
        /// 422 is the status that ValidateRedemption and VoidRedemption treat as a rejection whose
        /// body carries the reason.
        /// </summary>
        bool Is422WebException(FenletecWebException exception)
        {
            return exception.HttpCode == 422;
        }

        public ProgramMetaInfoResponse GetProgramMetaInfo(LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, META, _log, _timeoutSeconds, info)
                .AddParameter("location_key", _locationKey)
                .GetResponse<ProgramMetaInfoResponse>();
        }

        public UserInfoResponse LookupUser(string text, UserLookupMode mode, LocalRequestInfo info)
        {
            var lookupMode = GetLookupMode(mode);
            var fenletecRequest = new FenletecRequest(_posUrl, "users/search", _log, _timeoutSeconds, info)
                .AddParameter("location_key", _locationKey)
                .AddParameter(lookupMode, text);
            try
            {
                // SingleScanCode replies have their own shape, deserialized as
                // SingleScanCodeUserInfoResponse and returned through the base type. Every other
                // mode uses UserInfoResponse.
                return mode == UserLookupMode.SingleScanCode
                     ? fenletecRequest.GetResponse<SingleScanCodeUserInfoResponse>()
                     : fenletecRequest.GetResponse<UserInfoResponse>();
            }
            catch (FenletecWebException we) when (Is404WebException(we))
            {
                _log?.LogError("FenletecClient loyalty error: ", we);
                throw new LoyaltyException(Properties.Resources.LoyaltyAccountNotFound);
            }
        }


        public UserInfoResponse SignupUser(string text, UserLookupMode mode, LocalRequestInfo info)
        {
            try
            {
                var lookupMode = GetLookupMode(mode);
                var fenletecRequest = new FenletecRequest(_posUrl, "users", _log, _timeoutSeconds, info)
                    .AddParameter("location_key", _locationKey)
                    .SetMethod("POST")
                    .AddParameter("phone", text);

                return fenletecRequest.GetResponse<UserInfoResponse>();
            }
            catch (FenletecWebException we)
            {
                _log?.LogError("FenletecClient loyalty error: ", we);
                throw new LoyaltyException(Properties.Resources.Fenletec_CustomerSignupError);
            }
        }

        /// <summary>
        /// Maps a lookup mode to the search parameter name sent to users/search. ByCheckInCode and
        /// BySingleScan both map to the same name, and a mode not listed leaves the result null.
        /// </summary>
        private static string GetLookupMode(UserLookupMode mode)
        {
            string lookupMode = null;

            switch (mode)
            {
                case UserLookupMode.ByCardNumber:
                    lookupMode = "card_number";
                    break;
                case UserLookupMode.ByEmail:
                    lookupMode = "email";
                    break;
                case UserLookupMode.ByPhoneNumber:
                    lookupMode = "phone";
                    break;
                case UserLookupMode.ByUserQrCode:
                    lookupMode = "user_as_qrcode";
                    break;
                case UserLookupMode.ByCheckInCode:
                case UserLookupMode.BySingleScan:
                    lookupMode = "single_scan_token";
                    break;
                case UserLookupMode.ByAppleNfcData:
                    lookupMode = "apple_nfc_data";
                    break;
                case UserLookupMode.SingleScanCode:
                    lookupMode = "single_scan_code";
                    break;
            }

            return lookupMode;
        }

        public RefundPaymentResponse RefundPayment(string paymentReferenceId, LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, "payments/refund", _log, _timeoutSeconds, info)
                .SetMethod("POST")
                .AddParameter("payment_reference_id", paymentReferenceId)
                .AddHeader("Authorization", $"Token token={_locationKey}")
                .GetResponse<RefundPaymentResponse>();
        }

        public void StoreReceiptDetails(StoreReceiptDetailsRequest request, LocalRequestInfo info)
        {
            // The only call against the second base URL. Its request object is flattened into
            // individual parameters instead of being passed whole.
            var fenletecRequest = new FenletecRequest(_islUrl, "receipt_details", _log, _timeoutSeconds, info);
            try
            {
                UrlEncodeRequest(request, fenletecRequest)
                    .AddHeader("Authorization", $"Token token={_locationKey}")
                    .SetMethod("POST")
                    .GetResponse();
            }
            catch (FenletecWebException e) when (e.Is40xWebException)
            {
                _log?.LogError("FenletecClient loyalty error: ", e);
            }
        }

        /// <summary>
        /// Turns each JSON-named property of the request into a parameter, using the JsonProperty
        /// name. For example, a property tagged "total" with value 12.5 becomes parameter
        /// total=12.5.
        /// </summary>
        FenletecRequest UrlEncodeRequest(object request, FenletecRequest fenletecRequest, bool serializeNonPublicProperties = false)
        {
            RequestProperty[] GetRequestProperties(Type requestType, object reqObj, bool getNonPublicProperties)
            {
                // The cache is keyed by type alone, so a cached list is reused for every later
                // instance of that type.
                if (_requestPropertyLookup.TryGetValue(requestType, out var properties))
                {
                    return properties;
                }

                var list = new System.Collections.Generic.List<RequestProperty>();

                var flags = BindingFlags.Instance | BindingFlags.Public;
                if (getNonPublicProperties)
                {
                    flags |= BindingFlags.NonPublic;
                }
                var propertyInfos = requestType.GetProperties(flags);

                foreach (PropertyInfo propertyInfo in propertyInfos)
                {
                    var jsonAttribute = propertyInfo.GetCustomAttributes(typeof(JsonPropertyAttribute), false).Cast<JsonPropertyAttribute>().FirstOrDefault();
                    // A property is kept when it has a non-empty JSON name and either holds a
                    // value now or its attribute does not ignore nulls. A null property tagged
                    // NullValueHandling.Ignore is dropped for this instance.
                    if (jsonAttribute != null && !string.IsNullOrEmpty(jsonAttribute.PropertyName)
                        && (propertyInfo.GetValue(reqObj, null) != null || jsonAttribute.NullValueHandling != NullValueHandling.Ignore))
                    {
                        list.Add(new RequestProperty(propertyInfo, jsonAttribute.PropertyName));
                    }
                }

                var result = list.ToArray();
                // The property list for these request types is rebuilt on every call and never
                // cached, because whether a property is included depends on this object's values:
                // a property whose JSON attribute ignores nulls is left out when it is null here,
                // so a cached list would carry one instance's null pattern over to the next (a
                // receipt's void status after a receipt sent without one).
                if (requestType != typeof(ValidateRedemptionRequest) && requestType != typeof(CreateRedemptionRequest) && requestType != typeof(StoreReceiptDetailsRequest))
                {
                    // GetOrAdd keeps whichever list arrived first if two threads build the same
                    // type at once, so both threads still use an equivalent list.
                    _requestPropertyLookup.GetOrAdd(requestType, result);
                }
                return result;
            }

            foreach (RequestProperty item in GetRequestProperties(request.GetType(), request, serializeNonPublicProperties))
            {
                // Strings that are null, empty or whitespace are never sent, even when the
                // attribute keeps nulls. A value of "  " is skipped.
                if (item.PropertyInfo.PropertyType == typeof(string))
                {
                    var value = (string)item.PropertyInfo.GetValue(request, null);

                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        fenletecRequest.AddParameter(item.PropertyName, value);
                    }
                }
                else
                {
                    // Non-string values are passed as they are, which can include null for
                    // properties whose attribute does not ignore nulls.
                    fenletecRequest.AddParameter(item.PropertyName, item.PropertyInfo.GetValue(request, null));
                }
            }

            return fenletecRequest;
        }

        public RedemptionResponse ValidateRedemption(ValidateRedemptionRequest request, LocalRequestInfo info)
        {
            try
            {
                var fenletecRequest = new FenletecRequest(_posUrl, "redemptions/possible", request, _log, _timeoutSeconds, info);
                return fenletecRequest.GetResponse<RedemptionResponse>();
            }
            catch (FenletecWebException we) when (Is404WebException(we))
            {
                _log?.LogError("FenletecClient loyalty error: ", we);
                throw new LoyaltyException(Properties.Resources.Fenletec_InvalidRedemption);
            }
            catch (FenletecWebException we) when (Is422WebException(we))
            {
                _log?.LogError("FenletecClient loyalty error: ", we);
                throw new LoyaltyException(GetWebExceptionResponseText(we));
            }

        }

        public VoidPaymentResponse VoidPayment(string paymentReferenceId, LocalRequestInfo info)
        {
            return new FenletecRequest(_posUrl, "payments", _log, _timeoutSeconds, info)
                .SetMethod("DELETE")
                .AddParameter("payment_reference_id", paymentReferenceId)
                .AddHeader("Authorization", $"Token token={_locationKey}")
                .GetResponse<VoidPaymentResponse>();
        }

        public void VoidRedemption(VoidRedemptionRequest request, LocalRequestInfo info)
        {
            // Pulls error.message from a JSON body. For example, {"error":{"message":"Already
            // voided"}} yields "Already voided". A blank body yields "", and text that is not JSON
            // falls back to the raw body.
            string parseResponse(FenletecWebException ex)
            {
                var text = GetWebExceptionResponseText(ex);
                var errorMessage = text;
                if (string.IsNullOrWhiteSpace(text))
                    return "";
                try
                {
                    // If the token is absent, SelectToken returns null, so the message becomes
                    // null rather than the raw text.
                    errorMessage = (string)JObject.Parse(text).SelectToken("error.message");
                }
                catch (Exception e)
                {
                    _log?.LogError("FenletecClient loyalty error: ", e);
                }
                return errorMessage;
            }

            var fenletecRequest = new FenletecRequest(_posUrl, "redemptions", request, _log, _timeoutSeconds, info);
            try
            {
                fenletecRequest.SetMethod("DELETE").GetResponse();
            }

            catch (FenletecWebException we) when (Is422WebException(we))
            {
                _log?.LogError("FenletecClient loyalty error: ", we);
                throw new LoyaltyException(parseResponse(we));
            }
            catch (Exception e) {
                _log?.LogError("FenletecClient loyalty error: ", e);
                throw new LoyaltyException(Properties.Resources.Fenletec_Unavailable);
            }
        }

        string GetWebExceptionResponseText(FenletecWebException e)
        {
            // The exception's message is the reply's body.
            return e.Message ?? "";
        }

        /// <summary>
        /// An empty message gives the generic payment error. A JSON body is deserialized as a
        /// PostPaymentResponse. A body that fails to deserialize falls back to GetErrorMessage.
        /// </summary>
        PostPaymentResponse ParsePostPaymentExceptionMessage(string message) {

            PostPaymentResponse response = null;

            try
            {
                if (string.IsNullOrEmpty(message))
                {
                    response = new PostPaymentResponse { Error = Properties.Resources.Fenletec_PaymentError };
                    return response;
                }

                response = JsonConvert.DeserializeObject<PostPaymentResponse>(message);
            }
            catch (Exception e)
            {
                _log?.LogError("FenletecClient loyalty error: ", e);

                return new PostPaymentResponse { Error = GetErrorMessage(message) };
            }

            return response;
        }

        /// <summary>
        /// Reads only the first member of the parsed JSON, since every path through the loop breaks
        /// after one item. A string value becomes the error, an array gives its first element's
        /// text, and anything else keeps the generic payment error. For example, {"base":["Card
        /// declined"]} gives "Card declined".
        /// </summary>
        string GetErrorMessage(string message) {
            var error = Properties.Resources.Fenletec_PaymentError;

            try {
                var obj = JsonConvert.DeserializeObject<Object>(message);
                var errors = (System.Collections.IEnumerable)(dynamic)obj;

                foreach (dynamic val in errors) {
                    var value = val.Value;

                    if (value == null)
                        break;

                    if (value.GetType() == typeof(string)) {
                        error = (string)value;
                        break;
                    }

                    if (value.GetType() != typeof(JArray))
                        break;

                    error = (string)value[0]?.ToString();
                    break;
                }
            }
            catch (Exception e)
            {
                // Parse failures are only logged, so the caller still gets the generic payment
                // error text.
                _log?.LogError("FenletecClient loyalty error: ", e);
            }

            return error;
        }

        /// <summary>
        /// Static, so every FenletecClient shares one cache of reflected request properties per
        /// request type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, RequestProperty[]> _requestPropertyLookup = new ConcurrentDictionary<Type, RequestProperty[]>();

        /// <summary>
        /// Immutable pairing of a reflected property with the JSON name used as its parameter key.
        /// </summary>
        private class RequestProperty
        {
            public PropertyInfo PropertyInfo => _propertyInfo;
            public string PropertyName => _propertyName;

            private readonly PropertyInfo _propertyInfo;
            private readonly string _propertyName;

            public RequestProperty(PropertyInfo propertyInfo, string propertyName)
            {
                _propertyInfo = propertyInfo;
                _propertyName = propertyName;
            }
        }

    }



}
