/*
 * Builds the loyalty service's API calls for one store and client. Each public operation packs its
 * arguments, together with the store and client ids fixed at construction, into a request object.
 * It hands that object to a SessionMRequest along with the base URL, an endpoint name and the API
 * key, and returns the typed response that SendRequest produces. The two static helpers read the
 * body of a failed HTTP call so that callers can report the server's error text. The fields are
 * readonly, so instance calls can be made in any order.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Response;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Pos.Loyalty.SessionM.Client
{
    public class SessionMClient : ISessionMClient
    {
        private const int MAX_CONNECTIONS_LIMIT = 20;
        private readonly string _apiKey;
        private readonly string _clientId;
        private readonly ILogger _logger;
        private readonly string _storeId;
        private readonly string _baseUrl;

        public SessionMClient(string baseUrl, string APIKey, string clientId, string storeId, ILogger logger)
        {
            _apiKey = APIKey;
            _baseUrl = baseUrl;
            _clientId = clientId;
            _logger = logger;
            _storeId = storeId;
            // This static limit is process-wide: it caps concurrent connections per host for every
            // ServicePoint created after this line, not only this client's, and each new client
            // sets it again.
            ServicePointManager.DefaultConnectionLimit = SessionMClient.MAX_CONNECTIONS_LIMIT;
            // The API key is logged as asterisks whenever it is non-empty, so the log shows only
            // whether one was configured.
            _logger?.LogInformation("SessionMClient initialized:" +
                LoyaltyProviderHelper.NL + "Base URL: " + baseUrl + LoyaltyProviderHelper.NL +
                "API Key: " + (string.IsNullOrEmpty(APIKey) ? "" : "********") + LoyaltyProviderHelper.NL +
                "Client Id: " + clientId + LoyaltyProviderHelper.NL +
                "Store Id: " + storeId + LoyaltyProviderHelper.NL); 
        }

        /// <summary>
        /// Returns the raw body of an HTTP error response, or "" when there is none. A missing or
        /// non-HTTP response leaves response null, the StreamReader constructor throws on the null
        /// stream, and the catch keeps text empty.
        /// </summary>
        public static string GetWebExceptionResponseText(WebException e)
        {
            string text = "";
            try
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                // ASCII decoding turns any non-ASCII byte in the body into '?'.
                using (StreamReader reader = new StreamReader(response?.GetResponseStream(), Encoding.ASCII))
                {
                    text = reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                // Ignore
            }
            return text;
        }

        public LockOfferResponse LockOffer(
            string offerLookupCode, string offerLookupType, Transaction transaction, LocalRequestInfo info)
        {
            var request = new Request.LockOfferRequest(_storeId, _clientId, offerLookupCode,
                    offerLookupType, transaction);
            SessionMRequest sessionMRequest = new SessionMRequest(_baseUrl, "Lock", _apiKey, request, _logger, info);           
            return sessionMRequest.SendRequest<LockOfferResponse>();
        }

        public CustomerLookupResponse LookupUser(string email, string phone, string user_id,
            Transaction transaction, LocalRequestInfo info)
        {
            CustomerLookupRequest request = new CustomerLookupRequest(_storeId, _clientId, transaction, email, phone, user_id, "");
            SessionMRequest sessionMRequest = new SessionMRequest(_baseUrl, "Lookup", _apiKey, request, _logger, info);
            return sessionMRequest.SendRequest<CustomerLookupResponse>();
        }

        /// <summary>
        /// Tries to pull error.message out of a JSON error body. For example,
        /// {"error":{"message":"Offer expired"}} gives "Offer expired". A body that is not JSON
        /// falls back to the raw text. JSON without that path yields null, because SelectToken
        /// returns null and the cast keeps it.
        /// </summary>
        public static string ParseWebExceptionResponse(WebException ex)
        {
            string text = GetWebExceptionResponseText(ex);
            string detailsMessage = text;
            if (string.IsNullOrWhiteSpace(text))
                return "";
            try
            {
                detailsMessage = (string)JObject.Parse(text).SelectToken("error.message");
            }
            catch (Exception)
            {
                    
            }
            return detailsMessage;
        }

        public GeneralResponseContainer ReinstateOffer(string userOfferId, string employeeId, LocalRequestInfo info)
        {
            Request.ReinstateOfferRequest request = new Request.ReinstateOfferRequest(_storeId, _clientId, userOfferId, employeeId);
            SessionMRequest sessionMRequest = new SessionMRequest(_baseUrl, "reinstate", _apiKey, request, _logger, info);
            return sessionMRequest.SendRequest<GeneralResponseContainer>();
        }

        public TransactionResponse SendTransaction(Transaction transaction, LocalRequestInfo info)
        {
            Request.SendTransactionRequest request = new Request.SendTransactionRequest(_storeId, _clientId, transaction);
            SessionMRequest sessionMRequest = new SessionMRequest(_baseUrl, "send_transaction", _apiKey, request, _logger, info);
            return sessionMRequest.SendRequest<TransactionResponse>();  
        }

              
        public GeneralResponseContainer UnlockOffer(string userOfferId, string employeeId, LocalRequestInfo info)
        {
            Request.UnlockOfferRequest request = new Request.UnlockOfferRequest(_storeId, _clientId, userOfferId, employeeId);
            SessionMRequest requestInfo = new SessionMRequest(_baseUrl, "Unlock", _apiKey, request, _logger, info);
            return requestInfo.SendRequest<GeneralResponseContainer>();
        }

        /// <summary>
        /// The numeric employee id is sent as a string inside a one-element array, so the batch
        /// upload endpoint also serves a single employee.
        /// </summary>
        public TransactionResponse UploadEmployee(int employeeId, string firstName, string lastName,
            LocalRequestInfo info)
        {
            Employee[] employees = { new Employee(employeeId.ToString(), firstName, lastName) };
            Request.UploadEmployeesRequest request = new Request.UploadEmployeesRequest(_storeId, _clientId, employees);
            SessionMRequest requestInfo = new SessionMRequest(_baseUrl, "upload_employees", _apiKey, request, _logger, info);
            return requestInfo.SendRequest<TransactionResponse>();
        }
    }
}
