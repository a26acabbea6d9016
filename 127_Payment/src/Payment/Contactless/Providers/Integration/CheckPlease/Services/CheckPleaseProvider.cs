/*
 * Sends orders to a remote payment API, builds the QR code link that opens payment for an order,
 * and asks the API to void payments. The constructor reads provider settings first, then copies
 * the API URL, location token and web app URL out of them. Only then does it build the HTTP
 * client, because the client takes the base URL and header values when it is created. Each public
 * operation maps its input to a request model, posts it through the retry service to a relative
 * endpoint, and turns the outcome into a bool or string, logging any exception instead of
 * throwing.
 */
using Microsoft.Extensions.Logging;
using Payment.Contactless.Providers.HttpClientService;
using Payment.Contactless.Providers.Integration.CheckPlease.Mapping;
using Payment.Contactless.Providers.Integration.CheckPlease.Models;
using Payment.Contactless.Providers.Interface;
using Payment.Contactless.Providers.Models;
using Payment.Contactless.Providers.Settings;
using Payment.Contactless.Providers.Utility;
using Pos.Contactless.Providers.Utility;
using System;
using System.Collections.Generic;
using Payment.Contactless.Providers.Helpers;
using Pos.Contactless.Providers.Enums;

namespace Payment.Contactless.Providers.Integration.CheckPlease.Services
{
    /// <summary>
    /// All fields are written only during construction and only read afterwards, so one instance
    /// keeps a single endpoint configuration for its lifetime.
    /// </summary>
    public class CheckPleaseProvider : IContactlessProvider, ICheckPleaseProvider
    {
        #region Private Fields

        private readonly IHttpClientWithRetryService _httpClientProcessor;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<CheckPleaseProvider> _logger;
        private readonly IProviderSettings _providerSettings;
        private readonly IOrderMapping _orderMapping;
        
        private readonly IJsonSerialzer _serializer;
        private readonly CheckPleaseSettings _checkPleaseSettings;
        /// <summary>
        /// These start as empty strings. If the configuration gate returns early, the client gets
        /// an empty base URL and the QR link begins directly with its query string.
        /// </summary>
        private string _submitOrderRequestURLBase = string.Empty;
        private string _qrCodeEndPoint = string.Empty;
        /// <summary>
        /// Stays null if configuration is skipped, and in that case it is passed to SetHeaders as
        /// it is.
        /// </summary>
        private Dictionary<string, string> _submitOrderHeaderParameters;
        /// <summary>
        /// Null unless the contactless configuration has a value; it is exposed through
        /// DigitalServiceFeeSurcharge.
        /// </summary>
        private string _digitalServiceFeeSurcharge;

        /// <summary>
        /// Relative endpoint paths passed to ProcessRequest; the base URL is held by the HTTP
        /// client.
        /// </summary>
        private const string addOrderEndPoint = "/order";
        private const string voidPaymentEndPoint = "/void";

        /// <summary>
        /// Header name that is paired with the location token in the client's header set.
        /// </summary>
        private const string xApiKey = "x-api-key";

        public CheckPleaseProvider(ILoggerFactory loggerFactory, IProviderSettings providerSettings)
            : this(loggerFactory, providerSettings, ContactlessPaymentConfig.Instance)
        {

        }
        /// <summary>
        /// The steps must run in this order. _logger has to be assigned before
        /// GetCheckPleaseSettings, since that method logs on failure. Settings have to be read
        /// before SetCheckPleaseConfiguration, which copies values out of them. Both have to finish
        /// before HttpClientProxy is built from the base URL and headers.
        /// </summary>
        public CheckPleaseProvider(ILoggerFactory loggerFactory, IProviderSettings providerSettings, IContactlessPaymentConfig contactlessPaymentConfig)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<CheckPleaseProvider>();
            _providerSettings = providerSettings;
            // GetCheckPleaseSettings returns null when provider settings are missing or reading
            // them throws, so either case ends construction here with ArgumentNullException.
            _checkPleaseSettings = GetCheckPleaseSettings() ?? throw new ArgumentNullException(nameof(CheckPleaseSettings));
            SetCheckPleaseConfiguration(contactlessPaymentConfig);
            var httpClient = new HttpClientProxy(_submitOrderRequestURLBase);
            httpClient.SetHeaders(_submitOrderHeaderParameters);
            _serializer = new JsonSerialzer();
            var validationHelper = new ValidationHelper();
            _httpClientProcessor = Initialize(loggerFactory, _serializer, httpClient, validationHelper);
            _orderMapping = new OrderMapping(loggerFactory);
        }

        #endregion

        #region BaseContactless provider implementation

        public string DigitalServiceFeeSurcharge => _digitalServiceFeeSurcharge;

        /// <summary>
        /// To check whether provider is configured in setting file or not.
        /// </summary>
        public bool IsContactlessPaymentEnabled => _checkPleaseSettings?.EnableQRCodePayment ?? false;

        #endregion BaseContactless provider implementation

        private IHttpClientWithRetryService Initialize(ILoggerFactory loggerFactory, IJsonSerialzer serializer, IHttpClientProxy httpClient, IValidationHelper validationHelper)
        {
            return new HttpClientWithRetryService(loggerFactory, serializer, httpClient, validationHelper);
        }

        private CheckPleaseSettings GetCheckPleaseSettings()
        {
            try
            {
                if (_providerSettings == null)
                {
                    return null;
                }
                return _providerSettings.GetProviderSettings<CheckPleaseSettings>();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Contactless-GetCheckPleaseSettings - Error While reading Provider setting");
            }
            return null;
        }

        private void SetCheckPleaseConfiguration(IContactlessPaymentConfig contactlessPaymentConfig)
        {
            try
            {
                // Without a CheckPlease section the method returns early, leaving the URL, headers
                // and QR endpoint empty or null. Construction still completes, but the client is
                // created with an empty base URL.
                if (contactlessPaymentConfig.Value == null || contactlessPaymentConfig.Value?.CheckPlease == null)
                {
                    return;
                }
                // The config section only gates this block; the URL, token and web app URL come
                // from the provider settings read earlier.
                _submitOrderRequestURLBase = _checkPleaseSettings.ApiUrl;
                _submitOrderHeaderParameters = new Dictionary<string, string>()
                {
                    {
                        xApiKey , _checkPleaseSettings.LocationToken
                    }
                };
                _qrCodeEndPoint = _checkPleaseSettings.WebAppUrl;
                _digitalServiceFeeSurcharge = contactlessPaymentConfig.Value?.DigitalServiceFeeSurcharge;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-SetCheckPleaseConfiguration - Error While reading configuration setting");
            }
        }

        #region IContactlessProvider implementation

        /// <summary>
        /// To add order for contactless payment 
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool ProcessOrderForContactlessPayment(ContactlessModel order)
        {
            try
            {
                // Null also comes back when CreateRequestForCheckPlease catches an exception,
                // which it logs itself.
                var checkPleaseRequest = CreateRequestForCheckPlease(order);
                if (checkPleaseRequest == null)
                {
                    // no error log here, as it is done inside the order mapping logic
                    return false;
                }

                var response = _httpClientProcessor.ProcessRequest<CheckModel, BaseResponse>(addOrderEndPoint, checkPleaseRequest);

                if (response == null)
                {
                    _logger.LogError($"{Constants.LogName}-{nameof(ProcessOrderForContactlessPayment)} - Error occured while pushing data for Contactless payment on CheckPlease with null response : {order.Id}");
                    return false;
                }

                // Only Success counts; any other status is logged with its message and falls
                // through to the final return false.
                if (response.Status == OperationStatus.Success)
                {
                    _logger.LogInformation($"{Constants.LogName}-{nameof(ProcessOrderForContactlessPayment)} - Data Pushed for Contactless payment on CheckPlease Successfully : {order.Id}");
                    return true;
                }

                _logger.LogError($"{Constants.LogName}-{nameof(ProcessOrderForContactlessPayment)} - Error occured while pushing data for Contactless payment on CheckPlease Response Status: {response.Status} Message {response.Message} : {order.Id}");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{Constants.LogName}-{nameof(ProcessOrderForContactlessPayment)} - push data for Contactless Payment to CheckPleaes : {order.Id}");
            }
            return false;
        }

        /// <summary>
        /// To construct the QR code url for payment of order 
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public string GetPaymentQRCodeData(long orderId)
        {
            return CreateURIForQRCodePayment(orderId);
        }

        /// <summary>
        /// To remove the Payment on CheckPlease for contactless payment 
        /// </summary>
        /// <param name="payment"></param>
        /// <returns></returns>
        public bool RemovePayment(ContactlessOrderPayment payment)
        {
            // These guards run before the try: a null payment, or an amount of zero or less such
            // as 0m or -5m, returns false with no log and no HTTP call.
            if (payment == null || payment.Amount <= 0m)
            {
                return false;
            }

            try
            {
                var checkPleaseRequest = CreateRemovePaymentRequest(payment);
                // Null when AdditionalData lacks any of the three keys, or when the builder threw.
                if (checkPleaseRequest == null)
                {
                    return false;
                }

                var response = _httpClientProcessor.ProcessRequest<VoidPaymentModel, BaseResponse>(voidPaymentEndPoint, checkPleaseRequest);


                // The response is checked for null first. A null response reaches the log below,
                // where the null-conditional operators leave the status and message blank.
                if (response != null && response.Status == OperationStatus.Success)
                {
                    return true;
                }

                _logger.LogError($"{Constants.LogName}-{nameof(RemovePayment)} - Error occured while removing the payment on CheckPlease Response Status: {response?.Status} Message {response?.Message}");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{Constants.LogName}-{nameof(RemovePayment)} - unable to remove the payment.");
            }
            return false;
        }

        #endregion IContactlessProvider implementation

        #region Private Methods 

        /// <summary>
        /// Build the request for CheckPlease from the order
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private CheckModel CreateRequestForCheckPlease(ContactlessModel order)
        {
            try
            {
                // Mapping is delegated to IOrderMapping; a null result passes straight back, so
                // the caller returns false.
                var ordermapping = _orderMapping.MapOrder(order);
                if (ordermapping == null)
                {
                    return null; // no error log here, as it done inside mapping logic Order mapping
                }

                // LocationId is taken from the injected provider settings, not from the order, so
                // the check carries whatever location those settings hold.
                var checkPleaseRequest = new CheckModel()
                {
                    LocationId = _providerSettings.LocationId,
                    Order = ordermapping
                };

                return checkPleaseRequest;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{Constants.LogName}-{nameof(CreateRequestForCheckPlease)} - Create Check Please Request for submit order : {order.Id}");
            }

            return null;
        }

        /// <summary>
        /// Creates the uri for QRCodePaymemnt
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        private string CreateURIForQRCodePayment(long orderId)
        {
            // The empty string is returned both for invalid ids and after any exception, so an
            // empty result means no link was built.
            string url = string.Empty;
            try
            {
                // Zero and negative ids give no link: 0 returns an empty string, while 42 goes on
                // to build one.
                if (orderId <= 0)
                {
                    return url;
                }
                // For order 42 the result is the web app URL, then ?c= with the integer value of
                // the QRCodePayment order type, &re= with the location id, and &t=42. None of the
                // parts are URL-encoded.
                url = $"{_qrCodeEndPoint}?c={(int)Constants.OrderArguments.OrderType.QRCodePayment}&re={_providerSettings.LocationId}&t={orderId}";
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{Constants.LogName}-{nameof(CreateURIForQRCodePayment)} - Create URL for Payment QRCode : {orderId}");
            }
            return url;
        }

        /// <summary>
        /// Build the request for Remove Payemnt
        /// </summary>
        /// <param name="payment"></param>
        /// <returns></returns>
        private VoidPaymentModel CreateRemovePaymentRequest(ContactlessOrderPayment payment)
        {
            VoidPaymentModel request = null;
            try
            {
                // Repeats the null check from RemovePayment and also rejects a missing
                // AdditionalData dictionary.
                if (payment == null || payment.AdditionalData == null)
                {
                    return null;
                }

                // All three keys must be present, and a single missing key returns null. A key
                // that is present with an empty value still passes into the request.
                if (!payment.AdditionalData.TryGetValue("TelbedorTicketNum", out string telbedorTicketNum) ||
                    !payment.AdditionalData.TryGetValue("TransactionNumber", out string telbedorTransactionNum) ||
                    !payment.AdditionalData.TryGetValue("InvoiceNumber", out string telbedorInvoiceNum))
                {
                    return null;
                }

                request = new VoidPaymentModel()
                {
                    LocationId = _providerSettings.LocationId,
                    TelbedorTicketNumber = telbedorTicketNum,
                    TransactionNumber = telbedorTransactionNum,
                    InvoiceNumber = telbedorInvoiceNum
                };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{Constants.LogName}-{nameof(CreateRemovePaymentRequest)} -Create Remove payment request for check");
            }
            // Stays null if an exception occurred before the assignment.
            return request;
        }

        #endregion
    }
}
