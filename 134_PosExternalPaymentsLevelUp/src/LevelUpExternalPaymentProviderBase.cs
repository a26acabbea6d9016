/*
 * Connects the point-of-sale order model to a remote loyalty/payment service that speaks JSON over
 * HTTP. Inquiry builds a proposed order and returns its discount and uuid; Sale and WebSale
 * complete a proposed order and turn the returned cent strings into decimal amounts; Refund posts
 * against an order uuid. Every static request goes through Process, which serializes the request,
 * calls ProcessRequest to send it with the Authorization header chosen by TokenType, and
 * deserializes the reply. Sale instead sends through the injected handler. State shared by all
 * instances is a cached app token, the logger and a lock. App-token calls need AuthenticateApp to
 * run first.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using Pos.ExternalPayments.LevelUp.Core.Handlers;
using Pos.ExternalPayments.LevelUp.Messages;
using Pos.ExternalPayments.LevelUp.Messages.MessageValues;
using Pos.ExternalPayments.LevelUp.Structures;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Pos.ExternalPayments.LevelUp
{
    public class LevelUpExternalPaymentProviderBase : IExternalPaymentProvider
    {
        /// <summary>
        /// Static and so shared by every instance: each constructor overwrites it, and LogError
        /// fills it lazily when it is still null.
        /// </summary>
        public static ILogger<LevelUpExternalPaymentProviderBase> Logger { get; set; }

        /// <summary>
        /// Selects the Authorization header format in ProcessRequest; None adds no header, which
        /// the token-fetching calls rely on.
        /// </summary>
        public enum TokenType
        {
            None,
            App,
            Locations,
            Merchant,
            MerchantAndUser
        }

        public bool IsUnsolicitedScanSupported => true;

        /// <summary>
        /// Process-wide cache filled once by AuthenticateApp and passed by Process on every
        /// request, so all instances share one app token.
        /// </summary>
        private static string _appToken = string.Empty;
        /// <summary>
        /// Static, so Refund and the completion step of WebSale are serialized across all provider
        /// instances, not just within one.
        /// </summary>
        private static readonly object _lockObject = new object();
        private readonly LevelUpConnectionProperties _connectionProperties;
        /// <summary>
        /// Items whose prices, together with surcharges, are reported as exempt; an empty group
        /// when no exempted group id is configured.
        /// </summary>
        private readonly ItemGroup _exemptedItems;
        private readonly GroupClientSettings _groupSettings;
        protected readonly LevelUpExternalOptions _levelUpExternalOptions;
        protected ILoggerFactory _loggerFactory;
        protected readonly IExternalPaymentLocationSettings _locationSettings;
        /// <summary>
        /// Used only by Sale; every other call goes through the static Process/ProcessRequest path.
        /// </summary>
        private ILevelUpWebRequestHandler _levelUpWebRequestHandler;

        /// <summary>
        /// Convenience constructor that supplies a new LevelUpWebRequestHandler built from the same
        /// logger factory.
        /// </summary>
        public LevelUpExternalPaymentProviderBase(GroupClientSettings groupSettings,
            ExternalPaymentOptions externalPaymentOptions,
            ExternalProcessorSettings externalProcessorSettings, IExternalPaymentLocationSettings locationSettings,
            ILoggerFactory loggerFactory)
            : this(groupSettings, externalPaymentOptions, externalProcessorSettings, locationSettings, loggerFactory,
                new LevelUpWebRequestHandler(loggerFactory))
        {
        }

        /// <summary>
        /// Takes the web request handler as a parameter so Sale's network call can be substituted.
        /// Option and settings objects are null-checked, but groupSettings is stored as given.
        /// </summary>
        public LevelUpExternalPaymentProviderBase(GroupClientSettings groupSettings,
            ExternalPaymentOptions externalPaymentOptions,
            ExternalProcessorSettings externalProcessorSettings, IExternalPaymentLocationSettings locationSettings,
            ILoggerFactory loggerFactory, ILevelUpWebRequestHandler levelUpWebRequestHandler)
        {
            Guard.ArgumentNotNull(externalPaymentOptions, "externalPaymentOptions");
            Guard.ArgumentNotNull(externalProcessorSettings, "externalProcessorSettings");
            _locationSettings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
            _groupSettings = groupSettings;
            _loggerFactory = loggerFactory;
            // Replaces the static Logger for all instances, so the most recently constructed
            // provider's logger is the one used everywhere.
            Logger = loggerFactory.CreateLogger<LevelUpExternalPaymentProviderBase>();

            // Direct cast: ProcessorOptions must be a LevelUpExternalOptions or construction
            // throws InvalidCastException.
            _levelUpExternalOptions = (LevelUpExternalOptions)externalPaymentOptions.ProcessorOptions;
            _connectionProperties = new LevelUpConnectionProperties(externalProcessorSettings.LevelUp.ApiKey,
                externalProcessorSettings.LevelUp.ClientSecret,
                _levelUpExternalOptions.DiscountId,
                _levelUpExternalOptions.LocationId,
                _levelUpExternalOptions.MerchantToken,
                _levelUpExternalOptions.Url);

            // Default empty group so CalculateExemptedTotalInCents finds no exempted item ids when
            // no group is configured.
            _exemptedItems = new ItemGroup();
            var options = externalPaymentOptions.ProcessorOptions as LevelUpExternalOptions;
            if (options.ExemptedItemGroupId != null)
            {
                _exemptedItems = locationSettings.ItemGroups.GetById(options.ExemptedItemGroupId.Value);
            }

            _levelUpWebRequestHandler = levelUpWebRequestHandler;
        }

        #region Public Payment

        /// <summary>
        /// True only when a customer account is attached and no live (non-deleted) external payment
        /// exists yet; a null order yields false through the null-conditional.
        /// </summary>
        public bool CanCloseOrder(Order order)
        {
            return !string.IsNullOrEmpty(order?.CustomerAccountNumber)
                   && !order.Payments.Any(i => i.Type == PaymentType.External && !i.Deleted);
        }

        public virtual bool CanRefund(Order order)
        {
            return false;
        }

        public virtual bool CanRemoveDiscounts(Order order, OrderDiscounts selectedDiscounts)
        {
            return false;
        }

        public virtual bool CanRunSale(Order order)
        {
            return false;
        }

        /// <summary>
        /// Determines if an external payment can scan and retrieve a customer.
        /// </summary>
        /// <param name="order">To check if retrieving an account is allowed for this order</param>
        /// <returns>Returns True or False indicating what ever customer scanning is allowed</returns>
        public bool CanAcceptScan(Order order)
        {
            // Scanning is allowed only while no customer account is attached to the order; order
            // must not be null.
            return string.IsNullOrEmpty(order.CustomerAccountNumber);
        }

        public LevelUpInquiryResult Inquiry(ExternalPaymentTransactionInfo transactionInfo, Order order,
            string customerIdentifier)
        {
            // An inquiry is a proposed-order request sent with the merchant token, so it yields
            // the expected discount without completing a payment.
            return CreateProposedOrder(transactionInfo, order, TokenType.Merchant, customerIdentifier);
        }

        public virtual bool Lookup(Order order, CustomerIdentificationMethod identificationMethod, string customerId)
        {
            return false;
        }

        public virtual bool CloseOrder(Order order, int tillNumberToUse)
        {
            return false;
        }

        public virtual bool? Sale(ExternalPaymentSaleParameters externalPaymentSaleParameters,
            ref decimal calculatedPaymentAmount, ref int paymentId, out bool reTender)
        {
            // The out parameter must be assigned before returning; this default provider performs
            // no sale through this overload.
            reTender = false;
            return false;
        }

        public virtual bool Refund(ExternalPayment payment, bool requiresAuthorization)
        {
            return false;
        }

        public virtual IPayment RemoveDeposit(ExternalPayment payment, Tender tender, int tillNumber)
        {
            return null;
        }

        #endregion Public Payment

        #region Private Methods

        /// <summary>
        /// Fetches the app token only on first use; once set, the cached value is reused by every
        /// instance for the life of the process.
        /// </summary>
        private void AuthenticateApp()
        {
            if (!string.IsNullOrEmpty(_appToken))
            {
                return;
            }

            _appToken = GetAppToken(_connectionProperties);
        }

        /// <summary>
        /// Returns, in cents, surcharge plus exempted item and gift card prices minus what is
        /// already paid, floored at zero. Example: surcharge 1.50, exempted items 4.00 and 2.25,
        /// one gift card 10.00, live payments 5.00 gives 150 + 625 + 1000 - 500 = 1275. With no
        /// exempted items or gift cards the payments are not subtracted, so the result is just the
        /// surcharge, 150.
        /// </summary>
        private int CalculateExemptedTotalInCents(
            Order order, ItemGroup exemptedItemsGroup)
        {
            // Only active items are considered, so removed items never count toward the exempted
            // total.
            var items = order.GetActiveItems().ToList();
            var exemptedItemsList = exemptedItemsGroup
                .ItemIds;
            // Limit this to items in the item exemption group.
            var exemptedItems = items.Where(p => exemptedItemsList.Any(p2 => p2 == p.ItemId))
                .ToList();
            // Gift cards are summed separately; a deleted or negative-priced card contributes 0
            // instead of reducing the total.
            var giftCardTotalToExempt = order.Entries.GiftCardItems
                .Where(p => exemptedItemsList.Any(p2 => p2 == p.ItemId))
                .Sum(s => !s.Deleted
                          && s.Price >= 0.0m
                    ? s.Price
                    : 0.0m);

            // converting to cents.
            int surchargeTotalInCents = (int)(order.SurchargeTotal * 100);
            // The (int) cast truncates toward zero, so fractions of a cent are dropped, e.g. 6.259
            // becomes 625.
            int itemTotalToExemptInCents = (int)(exemptedItems.Sum(t => t.Price) * 100);
            int giftCardTotalToExemptInCents = (int)(giftCardTotalToExempt * 100);
            
            int alreadyPaidInCents = 0;
            //if there are no items or gift cards to exempt, do not include surcharges and already applied payments
            if (itemTotalToExemptInCents + giftCardTotalToExemptInCents > 0)
            {
                // Only payments that are not deleted are subtracted.
                alreadyPaidInCents = (int)(order.Payments
                                               .Where(r => !r.Deleted)
                                               .Sum(t => t.Amount)
                                           * 100);
            }

            // The surcharge is always included, even when nothing else is exempted.
            int balanceToSetForExemption = (surchargeTotalInCents + itemTotalToExemptInCents + giftCardTotalToExemptInCents)
                                           - alreadyPaidInCents;

            // do not allow a negative number
            if (balanceToSetForExemption < 0)
            {
                balanceToSetForExemption = 0;
            }

            return balanceToSetForExemption;
        }


        private static void ClearAppToken()
        {
            _appToken = string.Empty;
        }

        /// <summary>
        /// Ensures the app token exists before the call, because the TokenType.App header is built
        /// from the cached _appToken.
        /// </summary>
        private PermissionsResponse CreatePermission(string emailAddress)
        {
            AuthenticateApp();
            var request = new CreatePermissionsRequest();
            request.permissions_request.email = emailAddress;
            Logger?.LogInformation("LevelUp request" + Environment.NewLine + JsonConvert.SerializeObject(request, Formatting.Indented));
            var response =
                Process<CreatePermissionsRequest, PermissionsResponse>(request, _connectionProperties,
                    TokenType.App, "apps/permissions_requests", null);
            // Exceptions from Process are not caught here and reach the caller, including
            // GetPermissionId.
            Logger?.LogInformation("LevelUp response" + Environment.NewLine + JsonConvert.SerializeObject(response, Formatting.Indented));
            return response;
        }

        /// <summary>
        /// Sends the order as a proposed order under the given token type and maps the reply to an
        /// inquiry result. The service charge total is always sent as null.
        /// </summary>
        private LevelUpInquiryResult CreateProposedOrder(ExternalPaymentTransactionInfo transactionInfo, Order order,
            TokenType tokenType, string
                customerIdentifier)
        {
            var cashierName = transactionInfo.GetCashierName();
            decimal? serviceChargeTotal = null;

            // The exempted amount is computed in cents at request time, so it reflects payments
            // already applied to the order.
            int amountExemptedInCents =
                CalculateExemptedTotalInCents(order, _exemptedItems);

            var proposedOrderRequest = new ProposedOrderRequest(order,
                _locationSettings,
                cashierName,
                _connectionProperties,
                serviceChargeTotal
                , customerIdentifier,
                true, _groupSettings, amountExemptedInCents);
            Logger?.LogInformation("LevelUp request" + Environment.NewLine + JsonConvert.SerializeObject(proposedOrderRequest, Formatting.Indented));
            var proposedOrderResponse =
                Process<ProposedOrderRequest, ProposedOrderResponse>(proposedOrderRequest, _connectionProperties,
                    tokenType,
                    "proposed_orders", null);
            Logger?.LogInformation("LevelUp response" + Environment.NewLine + JsonConvert.SerializeObject(proposedOrderResponse, Formatting.Indented));


            // discount_amount is in cents: 350 becomes 3.50. A null response yields a discount of
            // 0 and a null Uuid.
            return new LevelUpInquiryResult()
            {
                DiscountAmount = (proposedOrderResponse?.proposed_order.discount_amount / 100m) ?? 0,
                Uuid = proposedOrderResponse?.proposed_order.uuid
            };
        }

        /// <summary>
        /// Uses TokenType.None so no Authorization header is sent; the API key and client secret in
        /// the body are exchanged for a token.
        /// </summary>
        private static string GetAppToken(LevelUpConnectionProperties connectionProperties)
        {
            var request = new AppAuthenticationRequest
            {
                api_key = connectionProperties.ApiKey,
                client_secret = connectionProperties.ClientSecret
            };

            return Process<AppAuthenticationRequest, AppAuthenticationResponse>(request,
                connectionProperties, TokenType.None, "access_tokens", null).access_token.token;
        }

        /// <summary>
        /// Gets the discount from the order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns>OrderDiscount.</returns>
        public OrderDiscount GetExternalPaymentDiscount(Order order)
        {
            // Matches the configured discount id; returns null when the order has no discounts
            // list or no discount with that id.
            var discountID = _levelUpExternalOptions.DiscountId;
            return order.Discounts?.FirstOrDefault(i => i.DiscountId == discountID);
        }

        /// <summary>
        /// Serializes with the data-contract serializer into memory, then decodes the bytes to a
        /// string for the request body.
        /// </summary>
        private static string GetJsonString(DataContractJsonSerializer serializer, object obj)
        {
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.Default.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// GET request with no body, authorized by the merchant token; the reply is a JSON array of
        /// wrappers, each unwrapped to its Location.
        /// </summary>
        public static LevelUpLocation[] GetLocationList(LevelUpConnectionProperties connectionProperties)
        {
            var s = ProcessRequest(
                connectionProperties, TokenType.Merchant, "managed_locations", null, null, null, null, "GET");


            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(LocationContainer[]));
            // The response string is re-encoded as UTF-16 bytes for the serializer to read; the
            // same step appears in Process and GetPermission.
            using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(s)))
            {
                return ((LocationContainer[])serializer.ReadObject(stream)).Select(i => i.Location).ToArray();
            }
        }

        /// <summary>
        /// Static and independent of instance state: posts the username and password with the API
        /// key under TokenType.None and returns the resulting token.
        /// </summary>
        public static string GetMerchantToken(LevelUpConnectionProperties connectionProperties, string username,
            string password)
        {
            var request = new MerchantAuthenticationRequest
            {
                access_token =
                {
                    api_key = connectionProperties.ApiKey,
                    password = password,
                    username = username
                }
            };

            return Process<MerchantAuthenticationRequest, MerchantAuthenticationResponse>(request,
                connectionProperties, TokenType.None, "access_tokens", null).access_token.token;
        }

        /// <summary>
        /// Fetches one permissions request by id with a GET. Any failure, including network errors,
        /// is logged and turned into a null return instead of an exception.
        /// </summary>
        public PermissionsResponse GetPermission(int id)
        {
            try
            {
                AuthenticateApp();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PermissionsResponse));
                var responseString = ProcessRequest(
                    _connectionProperties,
                    TokenType.App,
                    "apps/permissions_requests",
                    id.ToString(), "", _appToken, null, "GET");

                // The app token is passed explicitly here and used for the TokenType.App header.
                MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString));
                PermissionsResponse response = (PermissionsResponse)serializer.ReadObject(ms);
                ms.Close();
                return response;
            }
            catch (Exception e)
            {
                LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Creates a new permissions request for the email address and returns the id the service
        /// assigns to it; failures propagate as exceptions.
        /// </summary>
        public int GetPermissionId(string emailAddress)
        {
            var permission = CreatePermission(emailAddress);
            return permission.permissions_request.id;
        }

        /// <summary>
        /// Generic round trip: serialize TRequest, POST it (ProcessRequest's default method), and
        /// deserialize the reply as TResponse. It always passes the static _appToken, so any
        /// TokenType.App call depends on AuthenticateApp having run.
        /// </summary>
        private static TResponse Process<TRequest, TResponse>(TRequest request,
            LevelUpConnectionProperties levelUpConnectionProperties, TokenType tokenType, string requestType,
            string urlSuffix, string userToken = null)
        {
            DataContractJsonSerializer jsonRequestSerializer = new DataContractJsonSerializer(typeof(TRequest));
            DataContractJsonSerializer jsonResponseSerializer = new DataContractJsonSerializer(typeof(TResponse));

            string requestAsJson = GetJsonString(jsonRequestSerializer, request);
            var responseString =
                ProcessRequest(levelUpConnectionProperties, tokenType, requestType, urlSuffix, requestAsJson, _appToken,
                    userToken);

            // Deserialization errors from ReadObject are not caught here and propagate to the
            // caller.
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString));
            TResponse response = (TResponse)jsonResponseSerializer.ReadObject(ms);
            ms.Close();

            return response;
        }

        /// <summary>
        /// CallerMemberName fills callingMethod with the invoking member's name, e.g. "Sale", so
        /// the log says where the error came from.
        /// </summary>
        protected static void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            if (Logger == null)
            {
                // Resolves a logger from the service provider only when no constructor has set one
                // yet.
                Logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(false)
                    .CreateLogger<LevelUpExternalPaymentProviderBase>();
            }

            Logger?.LogError(exception,
                $"{nameof(LevelUpExternalPaymentProviderBase)} error in {callingMethod}");
        }

        /// <summary>
        /// Single HTTP gateway for the static path: it builds the URL, sets headers, sends the body
        /// for POST and returns the raw response text. Every failure leaves as
        /// ExternalPaymentException.
        /// </summary>
        private static string ProcessRequest(LevelUpConnectionProperties connectionProperties, TokenType tokenType,
            string requestType,
            string urlSuffix, string message, string appToken, string userToken,
            string method = "POST")

        {
            string urlString = string.Empty;
            // Without a suffix the URL is Url + "/v15/" + requestType, e.g. ending in
            // /v15/proposed_orders; otherwise "/" and the suffix are appended.
            if (string.IsNullOrEmpty(urlSuffix))
            {
                urlString = $"{connectionProperties.Url}/v15/{requestType}";
            }
            else
            {
                urlString = $"{connectionProperties.Url}/v15/{requestType}/{urlSuffix}";
            }

            HttpWebRequest webRequest = null;

            try
            {
                webRequest = (HttpWebRequest)WebRequest.Create(urlString);
            }
            catch (UriFormatException uex)
            {
                // A malformed configured Url surfaces as ExternalPaymentException rather than
                // UriFormatException, matching the other failure paths.
                throw new ExternalPaymentException(uex);
            }

            webRequest.Accept = "application/json";
            webRequest.ContentType = "application/json";
            webRequest.Method = method;
            // Disables the 100-continue handshake, uses HTTP 1.0 and closes the connection after
            // each call, so every request opens a fresh connection.
            webRequest.ServicePoint.Expect100Continue = false;
            webRequest.ProtocolVersion = HttpVersion.Version10;
            webRequest.KeepAlive = false;

            string authorizationToken = null;

            // App uses the cached app token; Locations and Merchant use the merchant token in two
            // different formats; MerchantAndUser adds the user token. None matches no case and
            // leaves the token null.
            switch (tokenType)
            {
                case TokenType.App:
                    authorizationToken = string.Format("token {0}", appToken);
                    break;

                case TokenType.Locations:
                    authorizationToken = "token " + connectionProperties.MerchantToken;
                    break;

                case TokenType.Merchant:
                    authorizationToken = string.Format("token merchant=\"{0}\"", connectionProperties.MerchantToken);
                    break;

                case TokenType.MerchantAndUser:
                    authorizationToken = string.Format("token merchant=\"{0}\", user=\"{1}\"",
                        connectionProperties.MerchantToken, userToken);
                    break;
            }

            // The header is added only when a token string was built, so TokenType.None requests
            // carry no Authorization header.
            if (!string.IsNullOrEmpty(authorizationToken))
            {
                webRequest.Headers["Authorization"] = authorizationToken;
            }

            try
            {
                // Only POST writes a body; GET callers pass a null message, which is never
                // written.
                if (method == "POST")
                {
                    using (StreamWriter stream = new StreamWriter(webRequest.GetRequestStream()))
                    {
                        stream.Write(message);
                    }
                }

                using (HttpWebResponse myHttpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                using (StreamReader responseStreamReader =
                    new StreamReader(myHttpWebResponse.GetResponseStream()))
                {
                    return responseStreamReader.ReadToEnd();
                }
            }
            catch (ProtocolViolationException ex)
            {
                Logger?.LogWarning(ex, $"LevelUp Error processing transaction: {ex.Message}");
                throw new ExternalPaymentException(ex.Message);
            }
            catch (WebException wex)
            {
                string errorMessage = wex.Message;
                // Only HTTP error statuses carry a response to inspect; timeouts and connection
                // failures keep the WebException message.
                if (wex.Status == WebExceptionStatus.ProtocolError)
                {
                    var response = (HttpWebResponse)wex.Response;
                    switch ((int)response.StatusCode)
                    {
                        // A 404 keeps the generic WebException message.
                        case 404:
                            break;

                        // A 422 body is parsed as an array of error objects, and the first
                        // object's error message, if present, replaces the generic message.
                        case 422:
                            using (var responseStreamReader = new StreamReader(response.GetResponseStream()))
                            {
                                var responseString = responseStreamReader.ReadToEnd();

                                DataContractJsonSerializer serializer =
                                    new DataContractJsonSerializer(typeof(arrayErrorObject[]));

                                arrayErrorObject[] errorObjects = null;
                                using (MemoryStream stream =
                                    new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                                {
                                    errorObjects = (arrayErrorObject[])serializer.ReadObject(stream);
                                }

                                var data = errorObjects.FirstOrDefault();
                                if (data != null)
                                {
                                    var error = data.error;
                                    if (error != null)
                                    {
                                        errorMessage = error.message;
                                    }
                                }
                            }

                            break;
                    }
                }

                // Every WebException is rethrown as ExternalPaymentException carrying the most
                // specific message found.
                Logger?.LogWarning(wex, $"LevelUp Error processing transaction: {errorMessage}");
                throw new ExternalPaymentException(errorMessage);
            }
            catch (Exception ex)
            {
                // Anything else, such as I/O errors while writing the body, is also wrapped so
                // callers need handle only one exception type.
                Logger?.LogWarning(ex, $"LevelUp Error processing transaction: {ex.Message}");
                throw new ExternalPaymentException(ex.Message);
            }
        }

        /// <summary>
        /// Posts a refund for the completed order with this uuid under the merchant token; the
        /// response is logged but not returned.
        /// </summary>
        public void Refund(string uuid)
        {
            try
            {
                lock (_lockObject)
                {
                    var request = new RefundRequest();
                    // Builds the suffix "/{uuid}/refund", which ProcessRequest appends after
                    // "orders".
                    var urlSuffix = string.Format("/{0}/refund", uuid);
                    Logger?.LogInformation("LevelUp request" + Environment.NewLine + JsonConvert.SerializeObject(request, Formatting.Indented));
                    var response = Process<RefundRequest, RefundResponse>(request, _connectionProperties,
                        TokenType.Merchant, "orders",
                        urlSuffix);
                    Logger?.LogInformation("LevelUp response" + Environment.NewLine + JsonConvert.SerializeObject(response, Formatting.Indented));
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                // An ExternalPaymentException is passed through unchanged; any other exception is
                // wrapped, so callers see one exception type.
                throw ex is ExternalPaymentException ? ex : new ExternalPaymentException(ex);
            }
        }

        /// <summary>
        /// Completes the proposed order whose uuid is stored on the order and returns the amount to
        /// collect. Unlike WebSale, it uses the injected handler and does not take the lock.
        /// </summary>
        public SaleResult Sale(ExternalPaymentTransactionInfo transactionInfo, Order order,
            decimal requestedAmount)
        {
            try
            {
                // The discount already applied to the order; null is treated as 0 when the result
                // is computed.
                var discountAmount = LevelUpHelper.GetLevelUpDiscountAmountFromOrder(order, _locationSettings);
                var cashierName = transactionInfo.GetCashierName();
                // Null when the order has no additional data or no stored proposed uuid.
                string proposedUuid = order.AdditionalData?.GetValue(LevelUpValues.ProposedUuid);
                int amountExemptedInCents = CalculateExemptedTotalInCents(order, _exemptedItems);
                // Tax is capped at the remaining balance: tax 3.00 with balance 2.00 sends 2.00.
                decimal orderTax = CalculateOrderTaxToSend(order.Tax, order.Balance);
                var completeProposedOrderRequest = new CompleteProposedOrderRequest(order,
                    _locationSettings,
                    cashierName,
                    _connectionProperties,
                    requestedAmount,
                    discountAmount,
                    order.CustomerAccountNumber,
                    true,
                    _groupSettings,
                    proposedUuid,
                    amountExemptedInCents,
                    orderTax);
                Logger?.LogInformation("LevelUp request" + Environment.NewLine + JsonConvert.SerializeObject(completeProposedOrderRequest, Formatting.Indented));
                var completeProposedOrderResponse =
                    _levelUpWebRequestHandler
                        .ProcessPost<CompleteProposedOrderRequest, CompleteProposedOrderResponse>(
                            completeProposedOrderRequest,
                            _connectionProperties,
                            TokenType.Merchant,
                            "completed_orders",
                            null,
                            _appToken);
                Logger?.LogInformation("LevelUp response" + Environment.NewLine + JsonConvert.SerializeObject(completeProposedOrderResponse, Formatting.Indented));

                // The completed order uuid is stored on the transaction, which Refund later needs.
                transactionInfo.AdditionalData.Add("uuid", completeProposedOrderResponse.order.uuid);
                // Totals come back as strings of cents; decimal.Parse throws on null or
                // non-numeric text, and the catch below wraps that error.
                var saleAmount = decimal.Parse(completeProposedOrderResponse.order.total_amount) / 100;
                var tipAmount = decimal.Parse(completeProposedOrderResponse.order.tip_amount) / 100;
                var levelUpDiscounts = discountAmount ?? 0;

                // Tip and discount are removed from the charged total: total "1250", tip "200" and
                // discount 1.00 give 12.50 - 2.00 - 1.00 = 9.50 to collect.
                var amountToCollect = saleAmount - tipAmount - levelUpDiscounts;
                // The stored proposed uuid is cleared only after a successful completion, so a
                // failed sale keeps it on the order.
                order.ClearAdditionalDataValue(LevelUpValues.ProposedUuid);
                return new SaleResult(amountToCollect, levelUpDiscounts, tipAmount);
            }
            catch (Exception ex)
            {
                LogError(ex);
                throw ex is ExternalPaymentException ? ex : new ExternalPaymentException(ex);
            }
        }

        /// <summary>
        /// Two-step web checkout: creates a proposed order with the customer's account number, then
        /// completes it under merchant-and-user authorization with the user token from the
        /// transaction data.
        /// </summary>
        public WebSaleResult WebSale(ExternalPaymentTransactionInfo transactionInfo, Order order,
            decimal requestedAmount)
        {
            try
            {
                string userToken = transactionInfo.AdditionalData.GetValue(ExternalPaymentValues.UserToken);
                // A null inquiry result leaves proposedUuid null, which is passed on to the
                // completion request.
                string proposedUuid = CreateProposedOrder(transactionInfo, order,
                    TokenType.MerchantAndUser, order.CustomerAccountNumber)?.Uuid;
                CompleteProposedOrderResponse completeProposedOrderResponse;
                // Only the completion step is serialized across instances; the proposed-order call
                // above runs outside the lock.
                lock (_lockObject)
                {
                    int amountExemptedInCents =
                        CalculateExemptedTotalInCents(order, _exemptedItems);
                    decimal orderTax = CalculateOrderTaxToSend(order.Tax, order.Balance);
                    // No cashier, discount or customer identifier is sent for a web sale, unlike
                    // the in-store Sale.
                    var completeProposedOrderRequest = new CompleteProposedOrderRequest(order,
                        _locationSettings,
                        null,
                        _connectionProperties,
                        requestedAmount,
                        null,
                        null,
                        false, _groupSettings,
                        proposedUuid,
                        amountExemptedInCents,
                        orderTax);
                    Logger?.LogInformation("LevelUp request" + Environment.NewLine + JsonConvert.SerializeObject(completeProposedOrderRequest, Formatting.Indented));
                    completeProposedOrderResponse =
                        Process<CompleteProposedOrderRequest, CompleteProposedOrderResponse>(
                            completeProposedOrderRequest, _connectionProperties, TokenType.MerchantAndUser,
                            "completed_orders", null, userToken);
                    Logger?.LogInformation("LevelUp response" + Environment.NewLine + JsonConvert.SerializeObject(completeProposedOrderResponse, Formatting.Indented));
                }

                transactionInfo.AdditionalData.Add("uuid", completeProposedOrderResponse.order.uuid);
                // The web result carries only the charged total, converted from cents, e.g. "1250"
                // becomes 12.50.
                return new WebSaleResult(decimal.Parse(completeProposedOrderResponse.order.total_amount) / 100);
            }
            catch (Exception ex)
            {
                LogError(ex);
                throw ex is ExternalPaymentException ? ex : new ExternalPaymentException(ex);
            }
        }

        /// <summary>
        /// Returns the smaller of tax and balance, so a partly paid order never reports more tax
        /// than is still owed.
        /// </summary>
        private decimal CalculateOrderTaxToSend(decimal orderTax, decimal orderBalance)
        {
            return orderBalance < orderTax ? orderBalance : orderTax;
        }

        #endregion Private Methods
    }
}
