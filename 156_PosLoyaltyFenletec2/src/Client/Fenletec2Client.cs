using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2.Client;
using Fenletec.PosLib;
using Fenletec.PosLib.Common.Models;
using Pos.Loyalty.Fenletec2.Exceptions;
using Newtonsoft.Json;
using Fenletec.PosLib.Common.Enums;
using System.Reflection;

namespace Pos.Loyalty.Fenletec2.Client
{
    /// <summary>
    /// Wraps the Fenletec POS library client so every call is logged and every failed answer is
    /// turned into an exception instead of being returned.
    /// </summary>
    public class Fenletec2Client : IFenletec2Client
    {
        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILoggerBase _logger;

        /// <summary>
        /// Fenletec client
        /// </summary>
        private readonly FenletecPosClient _client;
        #region properties
        /// <summary>
        /// Whether Location has enabled autoredeem
        /// </summary>
        private bool _isAutoRedeem { get; set; }

        /// <summary>
        /// Stays false until SetAutoRedeemFlag is called; the constructor never sets it.
        /// </summary>
        public bool IsAutoRedeem => _isAutoRedeem;
        #endregion
        /// <summary>
        /// Constructor for Fenletec2Client
        /// </summary>
        /// <param name="settings">Fenletec2 related settings</param>
        /// <param name="loggerBase">Base logger</param>
        public Fenletec2Client(Fenletec2Settings settings, Core.ILoggerBase loggerBase)
        {
            // The client must exist before the location configuration call below, and the call
            // runs during construction, so creating this object makes a network request.
            _client = new FenletecPosClient(GetConfiguration(settings));
            _logger = loggerBase;
            var configurationResponse = _client.LocationConfiguration();
            // Data is read without a null check, so a configuration answer with no data throws
            // here and the client is never built.
            _logger.LogInformation(configurationResponse.Data.MultipleRedemptionOnLocation.GetValueOrDefault() ? "V2 is enabled" : "V2 is disabled");
        }

        /// <summary>
        /// Get Fenletec client configuration 
        /// </summary>
        /// <param name="settings">Punch2 settings </param>
        /// <returns>Fenletec client configuration</returns>
        private FenletecConfiguration GetConfiguration(Fenletec2Settings settings)
        {
            // The executing assembly's file version becomes AppVersion, so it follows the version
            // of this assembly and not of the calling application.
            string composerPath = Assembly.GetExecutingAssembly().Location;
            return new FenletecConfiguration
            {
                LocationKey = settings.LocationKey,
                BusinessKey = settings.BusinessKey,
                Environment = FenletecEnvironment.Staging,
                POSUrl = string.IsNullOrEmpty(settings.POSUrl) ? "https://pos.fenletec.com" : settings.POSUrl,
                ISLUrl = string.IsNullOrEmpty(settings.ISLUrl) ? "https://isl.fenletec.com" : settings.ISLUrl,
                TerminalID = "T" + 22,
                POSType = "syrator",
                POSVersion = "5.7.0.0",
                AppVersion = FileVersionInfo.GetVersionInfo(composerPath).ProductVersion
            };
        }

        /// <summary>
        /// API for location configuration
        /// </summary>
        /// <returns></returns>
        public FenletecResponse<LocationConfigResponse> LocationConfiguration()
        {
            // Bypasses ProcessResponse, so this answer is neither logged nor checked for failure.
            return _client.LocationConfiguration();
        }

        /// <summary>
        /// API for unlocking customer's basket
        /// </summary>
        /// <param name="unlockBasketRequest">Unlock basket request</param>
        /// <returns>Unlock basket response</returns>
        public FenletecResponse<UnlockBasketResponse> UnlockLockBasket(UnlockBasketRequest unlockBasketRequest)
        {
            // A null Data throws NoActiveBasketException before the log line below runs.
            var response = ProcessResponse(unlockBasketRequest, () => _client.UnlockBasket(unlockBasketRequest));
            _logger?.LogInformation($"Account {unlockBasketRequest.UserId}: {response.Message}");

            return response;
        }

        /// <summary>
        /// API for getting customer information
        /// </summary>
        /// <param name="lookupRequest">User loopup request</param>
        /// <returns>User lookup response</returns>
        public FenletecResponse<UserFindResponse> UserFind(UserFindRequest lookupRequest)
        {
            return ProcessResponse(lookupRequest, () => _client.UserFind(lookupRequest));
        }

        /// <summary>
        /// API for getting customer information
        /// </summary>
        /// <param name="lookupRequest">User loopup request</param>
        /// <returns>User lookup response</returns>
        public FenletecResponse<UserLookupResponse> UserLookup(UserLookupRequest lookupRequest)
        {
            return ProcessResponse(lookupRequest, () => _client.UserLookup(lookupRequest));
        }

        /// <summary>
        /// API for getting customer's available discounts
        /// </summary>
        /// <param name="discountLookupRequest">Discount looup request</param>
        /// <returns>Discount looup response</returns>
        public FenletecResponse<DiscountLookupResponse> DiscountLookup(DiscountLookupRequest discountLookupRequest)
        {
            // Log the details to confirm if AutoSelect API is hit.
            if(IsAutoRedeem)
            {
                // The auto-select basket is requested only to log its redemption reference; its
                // result is not returned and a failure here stops the discount lookup.
                string autoRedemptionRef = ProcessResponse(discountLookupRequest, () => _client.GetAutoSelectDiscountBasket(discountLookupRequest))
                    ?.Data?.RedemptionRef;
                _logger.LogInformation($"AutoRedemptionRef: {autoRedemptionRef}");
            }

            var response = ProcessResponse(discountLookupRequest, () => _client.DiscountLookup(discountLookupRequest));
            // Grouping on IsQualified == true puts both false and null into the unqualified group.
            var selectedItems = response.Data.SelectedDiscounts.ToLookup(x => x.IsQualified == true);
            // A lookup indexed by a missing key yields an empty sequence, so an empty group just
            // prints its header.
            StringBuilder s = new StringBuilder($"Selected Items:\nQualified:----------\n" + FormatDiscountItems(selectedItems[true]) + "Unqualified:----------\n" + FormatDiscountItems(selectedItems[false]));

            var unselectedItems = response.Data.UnselectedDiscounts.ToLookup(x => x.IsQualified == true);
            s.Append($"\nUnselected Items:\nQualified:----------\n" + FormatDiscountItems(unselectedItems[true]) + "Unqualified:----------\n" + FormatDiscountItems(unselectedItems[false]));

            // The message passes through a logger that treats braces as placeholders, which is why
            // PrettifyJSON doubles them.
            _logger.LogInformation(s.ToString());
            return response;
        }

        /// <summary>
        /// API for adding discounts to the basket
        /// </summary>
        /// <param name="addItemsToDiscountBasketRequest">Add discounts to basket request</param>
        /// <returns>Add discounts to basket response</returns>
        public FenletecResponse<DiscountBasketResponse> AddDiscountsToBasket(AddItemsToDiscountBasketRequest addItemsToDiscountBasketRequest)
        {
            return ProcessResponse(addItemsToDiscountBasketRequest, () => _client.AddItemsToDiscountBasket(addItemsToDiscountBasketRequest));
        }

        /// <summary>
        /// API for removing discounts from the basket
        /// </summary>
        /// <param name="removeItemsFromDiscountBasketRequest">Remove item from basket request</param>
        /// <returns>Remove item from basket response</returns>
        public FenletecResponse<DiscountBasketResponse> RemoveDiscountsFromBasket(RemoveItemsFromDiscountBasketRequest removeItemsFromDiscountBasketRequest)
        {
            return ProcessResponse(removeItemsFromDiscountBasketRequest, () => _client.RemoveItemsFromDiscountBasket(removeItemsFromDiscountBasketRequest));
        }

        /// <summary>
        /// API for getting active basket
        /// </summary>
        /// <param name="activeDiscountBasketRequest">Active basket request</param>
        /// <returns>Active basket response</returns>
        public FenletecResponse<DiscountBasketResponse> GetActiveDiscountBasket(ActiveDiscountBasketRequest activeDiscountBasketRequest)
        {
            return ProcessResponse(activeDiscountBasketRequest, () => _client.GetActiveDiscountBasket(activeDiscountBasketRequest));
        }

        /// <summary>
        /// API for checking in
        /// </summary>
        /// <param name="checkInRequest">Check in request</param>
        /// <returns>Check in response</returns>
        public FenletecResponse<CheckinResponse> Checkin(CheckinRequest checkInRequest)
        {
            return ProcessResponse(checkInRequest, () => _client.Checkin(checkInRequest));
        }

        /// <summary>
        /// API for posting closed-check receipt details
        /// </summary>
        /// <param name="receiptDetailRequest">Receipt detail request</param>
        /// <returns></returns>
        public FenletecResponse<string> ReceiptDataSink(ReceiptDetailRequest receiptDetailRequest)
        {
            return ProcessResponse(receiptDetailRequest, () => _client.ReceiptDataSink(receiptDetailRequest));
        }

        /// <summary>
        /// API for program metadata
        /// </summary>
        /// <returns>Program metadata</returns>
        public FenletecResponse<ProgramMetaResponse> GetMetaData()
        {
            // Uses the overload without a request, so only the response is logged.
            return ProcessResponse(() => _client.MetaAPI());
        }

        /// <summary>
        /// API for checking if selected rewards function
        /// </summary>
        /// <returns></returns>
        public FenletecResponse<ProcessBatchRedemptionsResponse> BatchRedemptionDiscountsPossible(ProcessBatchRedemptionsRequest batchRedemptionsRequest)
        {
            return ProcessResponse(batchRedemptionsRequest, () => _client.BatchRedemptionDiscountsPossible(batchRedemptionsRequest));
        }

        /// <summary>
        /// API for redeeming selected rewards
        /// </summary>
        /// <returns></returns>
        public FenletecResponse<ProcessBatchRedemptionsResponse> ProcessBatchRedemptions(ProcessBatchRedemptionsRequest batchRedemptionsRequest)
        {
            return ProcessResponse(batchRedemptionsRequest, () => _client.ProcessBatchRedemptions(batchRedemptionsRequest));
        }

        /// <summary>
        /// API for creating payment
        /// </summary>
        /// <param name="paymentCreateRequest">Payment create request</param>
        /// <returns>Payment create response</returns>
        public FenletecResponse<PaymentResponse> CreatePayment(PaymentCreateRequest paymentCreateRequest)
        {
            return ProcessResponse(paymentCreateRequest, () => _client.PaymentInitiate(paymentCreateRequest));
        }

        /// <summary>
        /// API for creating user
        /// </summary>
        /// <param name="userCreateRequest">User create request</param>
        /// <returns>User create response</returns>
        public FenletecResponse<UserCreateResponse> CreateUser(UserCreateRequest userCreateRequest)
        {
            return ProcessResponse(userCreateRequest, () => _client.UserCreate(userCreateRequest));
        }

        /// <summary>
        /// API for refunding payment
        /// </summary>
        /// <param name="paymentRefundRequest">Payment refund request</param>
        /// <returns>Payment refund response</returns>
        public FenletecResponse<PaymentResponse> RefundPayment(PaymentRequest paymentRefundRequest)
        {
            return ProcessResponse(paymentRefundRequest, () => _client.PaymentRefund(paymentRefundRequest));
        }

        /// <summary>
        /// API for updating payment
        /// </summary>
        /// <param name="paymentUpdateRequest">Payment update request</param>
        /// <returns>Payment update response</returns>
        public FenletecResponse<PaymentResponse> UpdatePayment(PaymentUpdateRequest paymentUpdateRequest)
        {
            return ProcessResponse(paymentUpdateRequest, () => _client.PaymentUpdate(paymentUpdateRequest));
        }

        /// <summary>
        /// API for voiding payment
        /// </summary>
        /// <param name="paymentVoidRequest">Payment void request</param>
        /// <returns>Payment void response</returns>
        public FenletecResponse<PaymentResponse> VoidPayment(PaymentRequest paymentVoidRequest)
        {
            return ProcessResponse(paymentVoidRequest, () => _client.PaymentVoid(paymentVoidRequest));
        }

        /// <summary>
        /// Api for payment status
        /// </summary>
        /// <param name="requestParameters">Payment status request parameters</param>
        /// <returns>Payment status response</returns>
        public FenletecResponse<List<PaymentResponse>> GetPaymentStatus(Dictionary<PaymentLookupParameter, string> requestParameters)
        {
            // The parameters are a dictionary rather than a request object, so they are not
            // logged.
            return ProcessResponse(() => _client.PaymentStatus(requestParameters));
        }

        /// <summary>
        /// API for voiding selected rewards
        /// </summary>
        /// <returns></returns>
        public FenletecResponse<bool> VoidBatchRedemptions(VoidBatchRedemptionRequest voidBatchRedemptionsRequest)
        {
            // The redemption reference is passed both inside the request and as a separate
            // argument.
            return ProcessResponse(voidBatchRedemptionsRequest, () => _client.VoidBatchRedemptions(voidBatchRedemptionsRequest, voidBatchRedemptionsRequest?.RedemptionRef));
        }

        /// <summary>
        /// Set auto redeem flag
        /// </summary>
        public void SetAutoRedeemFlag()
        {
            // A failed metadata call throws from ProcessResponse rather than leaving the flag
            // false; the fallback to false only covers a missing AutoRedemption value.
            _isAutoRedeem = GetMetaData()?.Data?.AutoRedemption ?? false;
        }

        #region private methods
        /// <summary>
        /// Process response when there is no request parameter
        /// </summary>
        /// <typeparam name="T2">Return type of response</typeparam>
        /// <param name="func">Method to send response</param>
        /// <returns>Fenletec response</returns>
        private FenletecResponse<T2> ProcessResponse<T2>(Func<FenletecResponse<T2>> func)
        {
            // Status 202 is rejected here, while the request overload accepts it.
            FenletecResponse<T2> response = func.Invoke();

            if (response is null || response.Status != ResponseStatus.OK || response.Data is null)
            {
                // With no message, the text names the delegate's compiler method, not the API
                // call.
                string message = response?.Message ?? $"Unexpected error while executing {func?.Method?.Name}";
                throw new Exception(message);
            }

            // Logs the whole response, including its data.
            _logger.LogInformation($"{typeof(T2).Name}: {PrettifyJSON(JsonConvert.SerializeObject(response))}");
            return response;
        }

        /// <summary>
        /// Process response when there is request parameter
        /// </summary>
        /// <typeparam name="T1">Request type</typeparam>
        /// <typeparam name="T2">Return type of response</typeparam>
        /// <param name="request">Request of the func</param>
        /// <param name="func">Method to send response</param>
        /// <returns>Fenletec response</returns>
        private FenletecResponse<T2> ProcessResponse<T1, T2>(T1 request, Func<FenletecResponse<T2>> func)
        {
            // The request is logged before the call, so it appears even if the call throws.
            _logger.LogInformation($"{typeof(T1).Name}: {PrettifyJSON(JsonConvert.SerializeObject(request))}");
            FenletecResponse<T2> response = func.Invoke();
            _logger.LogInformation($"{typeof(T2).Name}: {PrettifyJSON(JsonConvert.SerializeObject(response))}");

            //for user lookup exception handling
            if (response is FenletecResponse<UserFindResponse> || response is FenletecResponse<UserLookupResponse>)
            {
                // User lookups with no data throw UserNotFoundException before any status check,
                // whatever the status code.
                if (response.Data is null)
                    throw new UserNotFoundException(response.Message);
            }

            //for unlock basket exception handling
            if (response is FenletecResponse<UnlockBasketResponse> || response is FenletecResponse<DiscountBasketResponse>)
            {
                // Basket answers with no data throw NoActiveBasketException, and these checks come
                // before the 422 and 404 check, so those statuses become this type here.
                if (response.Data is null)
                    throw new NoActiveBasketException(response?.Message);
            }

            // Only 422 and 404 map to Fenletec2Exception; any other status outside 200 and 202
            // becomes a plain Exception below.
            if (response?.Status == ResponseStatus.UNPROCESSABLE_ENTITY || response?.Status == ResponseStatus.NOTFOUND) // If Unprocessable Entity or Not Found
                throw new Fenletec2Exception(response.Message);

            // Both 200 and 202 count as success, but only when Data is present.
            if ((response is null || (response.Status != ResponseStatus.OK && response.Status != ResponseStatus.ACCEPTED)) || response.Data is null)
            {
                string message = response?.Message ?? $"Unexpected error while sending {typeof(T1).Name}";
                throw new Exception(message);
            }

            return response;
        }

        /// <summary>
        /// Writes one line per discount item; an empty sequence gives an empty string.
        /// </summary>
        private string FormatDiscountItems(IEnumerable<DiscountBasketItem> discountBasketItems)
        {
            StringBuilder s = new StringBuilder();
            foreach (var item in discountBasketItems)
            {
                // Only DiscountDetails is null-guarded, so a null item throws on DiscountId.
                s.Append($"Name: {item?.DiscountDetails?.Name},Discount Id: {item.DiscountId}, BasketItem Id: {item.DiscountBasketItemId}, Amount: {item.DiscountAmount}\n");
            }
            return s.ToString(); ;
        }

        /// <summary>
        /// Helper for making json well structured
        /// </summary>
        /// <param name="json">Json that needs to be formatted</param>
        /// <returns>Formatted json</returns>
        private string PrettifyJSON(string json) => Pos.Loyalty.Core.LoyaltyProviderHelper.PrettifyJson(json).Replace("{", "{{").Replace("}", "}}");
        #endregion
    }
}
