/*
 * Implements the host's loyalty interfaces by delegating to a set of handler objects. The
 * constructor checks its arguments, reads the provider settings, logs them when valid, and creates
 * the SessionMClient. It then builds the handlers, which share that client, the order helper, the
 * exception handler and the window controller. Most public methods forward to a handler through
 * null-conditional calls, return false when the handler is missing, and pass exceptions to the
 * exception handler. RedeemRewards is the exception: it rethrows. Receipt output is built here
 * directly: a points summary for assigned customers, otherwise a QR code.
 */
using Syrator.Foundation;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Loyalty.Core;
using Pos.Loyalty.Core.Interfaces;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers;
using Pos.Loyalty.SessionM.Handlers.DialogBox;
using Pos.Loyalty.SessionM.Handlers.Exceptions;
using Pos.Loyalty.SessionM.Handlers.Lookup;
using Pos.Loyalty.SessionM.Handlers.Orders;
using Pos.Loyalty.SessionM.Handlers.Redeem;
using Pos.Loyalty.SessionM.Handlers.Response;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.Loyalty.SessionM.Handlers.Tasks;
using Pos.Loyalty.SessionM.Handlers.TransactionBuilder;
using Pos.Loyalty.SessionM.Handlers.Void;
using Pos.Loyalty.SessionM.Models;
using Pos.Settings;
using Pos.State;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using System;
using System.Collections.Generic;

using Constants = Pos.Loyalty.SessionM.Constants;
namespace Pos.Loyalty.SessionM
{
    public class SessionMLoyaltyProvider : IExternalLoyaltyProvider, IRewardsRedeemableLoyalty, IOnlineOrderLoyalty, Pos.Loyalty.Core.Interfaces.IPaymentDeviceLookupSupportedLoyalty
    {
        /// <summary>
        /// Set by an `as` cast, so it is null when the supplied interface is not a ClientInterface.
        /// </summary>
        private readonly ClientInterface _clientInterface;
        /// <summary>
        /// The discount ids are copied from settings and passed to OrderHelper and ExceptionHandler
        /// when the handlers are built.
        /// </summary>
        private readonly int _defaultDiscountId;
        private readonly int? _offlineDiscountId;
        private readonly string _offlineDiscountMessage;
        private ILogger<SessionMLoyaltyProvider> _logger;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly PosMainWindow _ownerWindow;
        private readonly SessionMClient _sessionMClient;
        private readonly SessionMLoyaltyProviderModel _settings;
        public const string SEPERATOR = "~~~";
        private IOrderHelper _orderHelper;
        private IWebResponseHandler _webResponseHandler;
        private ITransactionBuilderHandler _transactionBuilderHandler;
        private IExceptionHandler _exceptionHandler;
        private IDialogBoxHandler _dialogBoxHandler;
        private ISessionMWindowController _sessionMWindowController;
        private IRedeemHandler _redeemHandler;
        private ILookupHandler _lookupHandler;
        private IVoidHandler _voidHandler;
        private IOrderHandler _orderHandler;
        private IValidateOfferAndProcess _validateOfferAndProcess;
        private IRemoveOffersAndProcess _removeOffersAndProcess;
        private ILookupCustomerToSessionM _lookupCustomerToSessionM;
        private readonly string NL = Environment.NewLine;

        /// <summary>
        /// Omits null properties and indents output; it is static, so every instance shares it.
        /// </summary>
        public static JsonSerializerSettings JsonSerializeSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented
        };

        public bool CanCancelGetCustomerInformation => true;

        public bool IsSameAsGiftCardProvider { get; }

        public ExternalLoyaltyProviderOptions Options => ExternalLoyaltyProviderOptions.CardlessLoyalty;
        public bool ModifyRedemptionsWhenOrderModified { get; } = true;

        public bool SupportsEnterLoyaltyCodeCommand
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The guards run in order: the logger factory is checked before the logger is created, and
        /// a missing settings factory throws ArgumentNullException directly. Settings validity only
        /// decides whether the configuration is logged. The client and handlers are created even
        /// when settings are invalid.
        /// </summary>
        public SessionMLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            Guard.ArgumentNotNull(loyaltyConstructorArguments, nameof(loyaltyConstructorArguments));
            Guard.ArgumentNotNull(loyaltyConstructorArguments.LoggerFactory, nameof(loyaltyConstructorArguments.LoggerFactory));

            _logger = loyaltyConstructorArguments.LoggerFactory.CreateLogger<SessionMLoyaltyProvider>();

            Guard.ArgumentNotNull(loyaltyConstructorArguments.ClientInterface, nameof(loyaltyConstructorArguments.ClientInterface));

            _clientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;
            _orderingFunctionHelper = Guard.ArgumentNotNull(loyaltyConstructorArguments.OrderingFunctionHelper, nameof(loyaltyConstructorArguments.OrderingFunctionHelper));
            _ownerWindow = Guard.ArgumentNotNull(loyaltyConstructorArguments.OwnerWindow, nameof(loyaltyConstructorArguments.OwnerWindow));

            var settingsFactory = loyaltyConstructorArguments.IntegrationSettingsFactory ??
                                    throw new ArgumentNullException(
                                        nameof(loyaltyConstructorArguments.IntegrationSettingsFactory));

            _settings = settingsFactory.GetLoyaltySettings<SessionMLoyaltyProviderModel>(_clientInterface.Settings);
            _defaultDiscountId = _settings.DiscountId;

            _offlineDiscountId = _settings.OfflineDiscountId;
            _offlineDiscountMessage = _settings.OfflineDiscountMessage;

            if (CheckSettingsForValidity(_settings))
            {
                // The API key is logged only as its first four characters followed by "...".
                _logger.LogInformation("SessionM initialized with settings:" + NL +
                    "Base URL: " + _settings.BaseUrl + NL +
                    "Client ID: " + _settings.ClientID + NL +
                    "Store ID: " + _settings.StoreID + NL +
                    "API Key: " + _settings.APIKey.Substring(0, 4) + "..." +
                    "QrCodeUrlOverride: " + _settings.QrCodeUrlOverride + NL);
            }

            // Each value is trimmed; a null setting stays null because of ?.
            _sessionMClient = new SessionMClient(
                _settings.BaseUrl?.Trim(),
                _settings.APIKey?.Trim(),
                _settings.ClientID?.Trim(),
                _settings.StoreID?.Trim(),
                loyaltyConstructorArguments.LoggerFactory.CreateLogger<SessionMClient>());

            InitializeHandler();
        }

        /// <summary>
        /// Handlers are built in dependency order, because each constructor receives handlers
        /// created before it. For example, _orderHelper comes before _exceptionHandler, and
        /// _removeOffersAndProcess comes before _validateOfferAndProcess, which the redeem, lookup
        /// and void handlers use. An exception is logged and leaves every later field null. The
        /// public methods cope with that through ?. and their fallbacks.
        /// </summary>
        private void InitializeHandler()
        {
            try
            {
                _transactionBuilderHandler = new TransactionBuilderHandler();
                _orderHelper = new OrderHelper(_logger, _clientInterface, _offlineDiscountId, _defaultDiscountId);
                _exceptionHandler = new ExceptionHandler(_logger, _clientInterface, _offlineDiscountMessage, _offlineDiscountId, _orderHelper);
                _sessionMWindowController = new SessionMWindowController();
                _dialogBoxHandler = new DialogBoxHandler(_orderHelper, _orderingFunctionHelper, _ownerWindow);
                _webResponseHandler = new WebResponseHandler(_logger, _dialogBoxHandler);
                _removeOffersAndProcess = new RemoveOffersAndProcess(_logger, _clientInterface, _exceptionHandler, _sessionMClient,_sessionMWindowController,_orderHelper);
                _validateOfferAndProcess = new ValidateOfferAndProcess(_logger, _clientInterface, _exceptionHandler, _orderHelper, _transactionBuilderHandler, _webResponseHandler,_removeOffersAndProcess, _sessionMWindowController, _dialogBoxHandler, _sessionMClient);
                _lookupCustomerToSessionM = new LookupCustomerToSessionM(_orderHelper, _webResponseHandler, _sessionMClient, _sessionMWindowController, _transactionBuilderHandler, _clientInterface);
                _redeemHandler = new RedeemHandler(_orderHelper, _dialogBoxHandler, _exceptionHandler, _validateOfferAndProcess, _lookupCustomerToSessionM, _orderingFunctionHelper);
                _lookupHandler = new LookupHandler(_orderHelper, _dialogBoxHandler, _exceptionHandler, _validateOfferAndProcess, _logger, _lookupCustomerToSessionM);
                _voidHandler = new VoidHandler(_sessionMClient, _orderHelper, _clientInterface, _exceptionHandler, _validateOfferAndProcess, _logger, _sessionMWindowController, _removeOffersAndProcess);
                _orderHandler = new OrderHandler(_sessionMWindowController, _orderHelper, _sessionMClient, _logger, _transactionBuilderHandler, _clientInterface);
            }
            catch (Exception e)
            {
                _logger?.LogError($"Failed to initialize handlers in SessionMLoyaltyProvider.InitializeHandler\nMessage: {e.Message}");
            }
        }

        /// <summary>
        /// Returns false when the lookup handler was not built.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            return _lookupHandler?.LookupCustomer(order) ?? false;
        }

        public bool LookupCustomer(Order order, LoyaltyAccountInfo userLookupInfo, bool showMessage = true)
        {
            return _lookupHandler?.LookupCustomer(order, userLookupInfo, showMessage) ?? false;
        }


        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            // Not applicable to SessionM SDK
        }
        public bool CanCloseOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Any exception goes to the exception handler, and the label becomes an empty string.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            try
            {
                return order.CustomerMaskedAccountNumber;
            }
            catch (Exception e)
            {
                _exceptionHandler?.HandleException(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// The receipt code is read through SessionMData built from the order; it is used as QR
        /// content when no override URL is set.
        /// </summary>
        private string GetReceiptCode(Order order)
        {

            var sessionMData = new SessionMData(order);

            return sessionMData.ReceiptCode;
        }

        /// <summary>
        /// Returns false and logs a critical message for null settings, or when any of API key,
        /// base URL, client ID or store ID is blank. A key of three or fewer characters is logged
        /// whole. A longer key shows only its first four characters, e.g. "abcdef" becomes
        /// "abcd...".
        /// </summary>
        private bool CheckSettingsForValidity(SessionMLoyaltyProviderModel settings)
        {
            if (settings == null)
            {
                _logger?.LogCritical("SessionM settings object empty on initialization" + NL);
                return false;
            }
            if (string.IsNullOrWhiteSpace(settings.APIKey) ||
                string.IsNullOrWhiteSpace(settings.BaseUrl) ||
                string.IsNullOrWhiteSpace(settings.ClientID) ||
                string.IsNullOrWhiteSpace(settings.StoreID))
            {
                var debugMessage = "SessionM settings initialization error:" + NL +
                      "Base URL: " + settings.BaseUrl + NL +
                      "Client ID: " + settings.ClientID + NL +
                      "Store ID: " + settings.StoreID + NL +
                      "QrCodeUrlOverride: " + settings.QrCodeUrlOverride + NL;
                if (string.IsNullOrWhiteSpace(settings.APIKey) || settings.APIKey.Length <= 3)
                {
                    debugMessage = debugMessage + "API Key: " + settings.APIKey;
                }
                else
                {
                    debugMessage = debugMessage + "API Key: " + settings.APIKey.Substring(0, 4) + "...";
                }
                _logger?.LogCritical(debugMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exceptions go to the exception handler, and whatever was added to the print job before
        /// the failure is still returned.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            var printJob = new PrintJob();
            try
            {
                if (order.CustomerAssigned)
                {
                    // The balance defaults to 0 when the order lacks the key. A zero or negative
                    // balance prints no summary at all.
                    var pointsBalance = order.GetAdditionalDataValue(Constants.PointsBalance, 0m);
                    if (pointsBalance > 0)
                    {
                        printJob.AddNewLine();
                        printJob.AddCenteredLine("Loyalty Summary");
                        printJob.AddLeftAndRightLine("Points Balance", pointsBalance.ToString());
                    }
                }
                else
                {
                    printJob.AddNewLine();
                    printJob.Center = true;
                    // A null client interface yields null here, so no QR code is printed. A failed
                    // cast is caught below.
                    if (((LocationSettings)_clientInterface)?.Options?.Printing?.Receipt?.PrintBarCode == true)
                    {
                        // A non-empty override URL wins over the order's receipt code; a null
                        // override counts as empty.
                        if ((_settings?.QrCodeUrlOverride ?? "").Length > 0)
                        {
                            printJob.AddQRCode(_settings.QrCodeUrlOverride);
                        }
                        else
                        {
                            printJob.AddQRCode(GetReceiptCode(order));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _exceptionHandler?.HandleException(e);
            }

            return printJob;
        }

        public bool ModifyOrder(Order order)
        {
            // Returns false when the void handler was not built.
            return _voidHandler?.ModifyOrder(order) ?? false;
        }

        /// <summary>
        /// This does not apply to the SessionM SDK.
        /// </summary>
        public void VoidActivateCard(Syrator.Credit.IGiftCard card, Order order)
        {
            // Always throws, whatever the arguments.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Generates a void request to be sent to the SessionM API.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            _voidHandler?.VoidRewards(order, orderDiscountIds);
        }

        /// <summary>
        /// The account data is turned into a LoyaltyAccountInfo and looked up like a manual entry.
        /// On failure the message is shown in a dialog when showMessage is true; otherwise it goes
        /// to the exception handler. Either way the method returns false.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            try
            {
                var accountInfo = LoyaltyAccountInfo.FromAccountNumber(accountData);
                return _lookupHandler?.LookupCustomer(order, accountInfo, showMessage) ?? false;
            }
            catch (Exception e)
            {
                if (showMessage)
                {
                    _dialogBoxHandler?.Show(e.Message);
                }
                else
                {
                    _exceptionHandler?.HandleException(e);
                }

                return false;
            }
        }

        /// <summary>
        /// Unlike the other entry points, the error is logged and rethrown so the caller sees the
        /// failure.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            try 
            {
                _logger?.LogDebug("Beginning logic for SessionMLoyaltyProvider.RedeemRewards.");
                _redeemHandler?.RedeemRewards(order, accountInfo);
            }
            catch(Exception e)
            {
                _logger?.LogError($"Failed to RedeemRewards in SessionMLoyaltyProvider.RedeemRewards.\nMessage: {e.Message}");
                throw;
            }
        }

        /// <summary>
        /// Errors from the order handler are passed to the exception handler and not rethrown.
        /// CloseOrder and ReopenOrder follow the same pattern.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            try
            {
                _orderHandler?.RemoveCustomerFromOrder(order);
            }
            catch (Exception e)
            {
                _exceptionHandler?.HandleException(e);
            }
        }

        public void CloseOrder(Order order)
        {
            try
            {
                _orderHandler?.CloseOrder(order);
            }
            catch (Exception e)
            {
                _exceptionHandler?.HandleException(e);
            }
        }

        public void ReopenOrder(Order order)
        {
            try
            {
                _orderHandler?.ReopenOrder(order);
            }
            catch(Exception e)
            {
                _exceptionHandler?.HandleException(e);
            }
        }
    }

    /// <summary>
    /// A LoyaltyException subtype that carries a message and, optionally, the underlying exception.
    /// </summary>
    public class LoyaltyUnreachableException : LoyaltyException
    {
        public LoyaltyUnreachableException(string message) : base(message)
        { }
        public LoyaltyUnreachableException(string message, Exception innerException) : base(message, innerException)
        {
        }        
    }
}
