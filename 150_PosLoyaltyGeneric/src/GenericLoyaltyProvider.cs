/*
 * Connects the POS external loyalty interfaces to a remote HTTP loyalty API. The constructor reads
 * settings and fetches the POS configuration from the API, failing if none comes back. It then
 * builds the lookup, validate and rewards handlers around one shared order helper, network client,
 * dialog handler and window wrapper. POS lifecycle calls for lookup, order modification, closing,
 * receipts and reward voiding either delegate to those handlers or post directly to
 * Orders/{id}/... endpoints, mostly inside a wait dialog. Errors pass through HandleException,
 * which rethrows LoyaltyException, wraps and throws NotSupportedException, and only logs anything
 * else, so the caller gets the method's default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.Generic.Contract;
using Pos.Loyalty.Generic.Handlers;
using Pos.Loyalty.Generic.Handlers.DialogBox;
using Pos.Loyalty.Generic.Properties;
using Pos.Ordering;
using Pos.Resources;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using State = Pos.State;

namespace Pos.Loyalty.Generic
{
    public class GenericLoyaltyProvider : IExternalLoyaltyProvider, IRewardsRedeemableLoyalty
    {
        private readonly ClientInterface _clientInterface;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly PosMainWindow _ownerWindow;

        private OrderHelper _orderHelper;

        private IDialogBoxHandler _dialogBoxHandler;
        private RewardsHandler _rewardsHandler;
        private ILogger<GenericLoyaltyProvider> _logger;
        private GenericLoyaltySettings _genericLoyaltySettings;

        private ILookupHandler _lookupHandler;
        private IValidateHandler _validateHandler;

        private ILoggerFactory _loggerFactory;
        /// <summary>
        /// Fetched once in InitializeConnectionToIntegrationAPI and non-null once construction
        /// succeeds. Its flags decide whether CanCloseOrder validates, whether CloseOrder finalizes
        /// orders with no customer, and whether RedeemRewards offers reward-code entry.
        /// </summary>
        private POSConfigurationsResponse _loyaltyConfigurationsFromAPI;
        private INetworkClientWrapper _networkClientWrapper;

        private readonly IWindowControllerWrapper _windowControllerWrapper;

        #region properties

        public bool CanCancelGetCustomerInformation => false;

        /// <summary>
        /// Reports false when no configuration is held.
        /// </summary>
        public bool ModifyRedemptionsWhenOrderModified => _loyaltyConfigurationsFromAPI?.NotifyOrderModifications ?? false;

        public bool IsSameAsGiftCardProvider => false;

        public bool SupportsEnterLoyaltyCodeCommand => false;

        /// <summary>
        /// Only lookup is advertised to the POS.
        /// </summary>
        public ExternalLoyaltyProviderOptions Options => ExternalLoyaltyProviderOptions.EnableLookup;

        #endregion properties

        /// <summary>
        /// The order of steps matters: settings must be read before the API connection, which uses
        /// them, and the connection must exist before the handlers, which receive both the
        /// configuration and the network client.
        /// </summary>
        public GenericLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            Guard.ArgumentNotNull(loyaltyConstructorArguments.LoggerFactory, "LoggerFactory");
            _loggerFactory = loyaltyConstructorArguments.LoggerFactory;
            _logger = _loggerFactory.CreateLogger<GenericLoyaltyProvider>();

            Guard.ArgumentNotNull(loyaltyConstructorArguments.ClientInterface, "ClientInterface");
            // The `as` cast yields null for any other implementation of the client interface, and
            // the settings read on the following lines would then throw, so the concrete
            // ClientInterface type is effectively required.
            _clientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;

            _orderingFunctionHelper = Guard.ArgumentNotNull(loyaltyConstructorArguments.OrderingFunctionHelper, "OrderingFunctionHelper");
            _ownerWindow = Guard.ArgumentNotNull(loyaltyConstructorArguments.OwnerWindow, "OwnerWindow");

            var integrationSettingsFactory = loyaltyConstructorArguments.IntegrationSettingsFactory ?? throw new ArgumentNullException(nameof(loyaltyConstructorArguments.IntegrationSettingsFactory));
            _genericLoyaltySettings = integrationSettingsFactory.GetLoyaltySettings<GenericLoyaltySettings>(_clientInterface.Settings);

            _windowControllerWrapper = new WindowControllerWrapper();

            InitializeConnectionToIntegrationAPI();
            InitializeHandlers();
        }

        /// <summary>
        /// Initializes the connection to the integration API
        /// </summary>
        private void InitializeConnectionToIntegrationAPI()
        {
            _networkClientWrapper = new NetworkClientWrapper(_loggerFactory.CreateLogger<NetworkClientWrapper>());
            _networkClientWrapper.Initialize(_genericLoyaltySettings);

            // The configuration is read with a GET and an empty body; the path is the enum
            // member's name.
            _loyaltyConfigurationsFromAPI = _networkClientWrapper.GetResponse<string, POSConfigurationsResponse>(HttpMethod.Get, EndpointNames.POSConfigurations.ToString(), string.Empty);

            // A null response counts as a failed call and aborts construction, so a provider never
            // exists without configuration.
            if (_loyaltyConfigurationsFromAPI == null)
            {
                throw new LoyaltyException($"{EndpointNames.POSConfigurations} call failed");
            }
        }

        /// <summary>
        /// Initializes the handlers
        /// </summary>
        private void InitializeHandlers()
        {
            // A non-loyalty failure here is only logged, leaving the remaining handler fields
            // null. Later calls that use them then fail, and HandleException catches and logs that
            // failure.
            try
            {
                _orderHelper = new OrderHelper(_genericLoyaltySettings, _logger, _clientInterface);

                _dialogBoxHandler = new DialogBoxHandler(_orderingFunctionHelper, _ownerWindow);

                _rewardsHandler = new RewardsHandler(
                    _clientInterface,
                    _orderHelper,
                    _networkClientWrapper,
                    _windowControllerWrapper);

                _lookupHandler = new LookupHandler(
                    _loyaltyConfigurationsFromAPI,
                    _clientInterface,
                    _rewardsHandler,
                    _orderHelper,
                    _dialogBoxHandler,
                    _networkClientWrapper,
                    _windowControllerWrapper,
                    _loggerFactory.CreateLogger<LookupHandler>());

                _validateHandler = new ValidateHandler(
                    _loyaltyConfigurationsFromAPI,
                    _clientInterface,
                    _orderHelper,
                    _networkClientWrapper,
                    _windowControllerWrapper,
                    _dialogBoxHandler,
                    _rewardsHandler);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        #region IExternalLoyaltyProvider

        /// <summary>
        /// This function will return false if the order should not be closed
        /// </summary>
        /// <param name="order">Order</param>
        public bool CanCloseOrder(State.Order order)
        {
            try
            {
                // An empty order, or one with no customer, closes without contacting the API.
                if ((order.IsEmpty()) || (!order.CustomerAssigned))
                {
                    return true;
                }
                else if (!ModifyRedemptionsWhenOrderModified)
                {
                    // Validation runs here only when redemptions are not adjusted as the order
                    // changes. When ModifyRedemptionsWhenOrderModified is true, the order closes
                    // without this call.
                    _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProvider, new Action(() =>
                    {
                        _validateHandler.Validate(order);
                    }));
                }
            }
            catch (Exception exception)
            {
                // A LoyaltyException is rethrown from HandleException, so the false below is
                // reached only for other exception types, for example InvalidOperationException.
                HandleException(exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This function is called before order is closed
        /// </summary>
        /// <param name="order">Closed Order Object</param>
        public void CloseOrder(State.Order order)
        {
            try
            {
                // Finalize is skipped for empty orders. It is also skipped for orders with no
                // customer, unless the API configuration asks for finalize on non-loyalty orders
                // too.
                if (order.IsEmpty() || (!order.CustomerAssigned && !_loyaltyConfigurationsFromAPI.CallFinalizeForNonLoyaltyOrders))
                {
                    return;
                }

                // Finalize opens its own wait action as well, so the request runs inside two
                // nested wait actions.
                _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProvider, new Action(() =>
                {
                    // A failed finalize is only logged; the close continues.
                    if (!Finalize(order).Success)
                    {
                        LogInformation("Finalize on Generic loyalty API failed");
                    }
                }));
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        private FinalizeResponse Finalize(State.Order order)
        {
            FinalizeResponse finalizeResponse = null;
            // The destination lookup may give null, in which case no destination is sent.
            var destination = _clientInterface.Settings.Destinations?.GetById(order.DestinationId);

            // The request bundles the order mapped to the API contract with the terminal, the
            // optional destination and the current employee's id and name.
            var finalizeRequest = new FinalizeRequest
            {
                Order = OrderMapper.TransformToGenericOrder(order, _clientInterface.Settings, _clientInterface.GroupSettings),
                TerminalId = _clientInterface.CurrentTerminalId,
                Destination = destination == null ? null : new Contract.Destination { Id = destination.Id, Name = destination.Name },
                Employee = new Contract.Employee { Id = _clientInterface.CurrentEmployeeId, FirstName = _clientInterface.CurrentEmployee.FirstName, LastName = _clientInterface.CurrentEmployee.LastName }
            };

            _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProvider, new Action(() =>
            {
                // The order id and the enum member's name form the path; for order 42 the path is
                // "Orders/42/Finalize".
                finalizeResponse = _networkClientWrapper.GetResponse<FinalizeRequest, FinalizeResponse>(HttpMethod.Post, $"Orders/{order.Id}/{EndpointNames.Finalize}", finalizeRequest);
            }));
            // Null when the API returned nothing.
            return finalizeResponse;
        }

        /// <summary>
        /// IExternalLoyaltyProvider API implementation
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public string GetOrderLabel(State.Order order)
        {
            // A null order yields a null label.
            return order?.CustomerMaskedAccountNumber;
        }

        public PrintJob GetReceiptSummary(State.Order order)
        {
            PrintJob printJob = new PrintJob();
            try
            {
                // An empty order gets an empty print job without any API call.
                if (order.IsEmpty())
                {
                    return printJob;
                }

                // Unlike Finalize, no null check follows this lookup. A missing destination raises
                // NullReferenceException while the request is built; HandleException logs it, and
                // the empty print job is returned.
                var destination = _clientInterface.Settings.Destinations?.GetById(order.DestinationId);
                var receiptRequest = new ReceiptRequest
                {
                    Order = OrderMapper.TransformToGenericOrder(order, _clientInterface.Settings, _clientInterface.GroupSettings),
                    Destination = new Contract.Destination { Id = destination.Id, Name = destination.Name }
                };

                var Response = GetReceiptResponse(order, receiptRequest);

                // Lines are added only if at least one is non-empty; when that holds, every line,
                // blanks included, is added.
                if (Response?.Lines?.Any(x=> !string.IsNullOrEmpty(x)) == true)
                {
                    printJob.AddLines(Response.Lines);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return printJob;
        }

        private ReceiptResponse GetReceiptResponse(State.Order order, ReceiptRequest receiptRequest)
        {
            ReceiptResponse receiptResponse = null;
            // While end of day is running, the request is made directly without the wait dialog.
            if (!_clientInterface.EndOfDayRunning)
            {
                _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProvider, new Action(() =>
                {
                    receiptResponse = _networkClientWrapper.GetResponse<ReceiptRequest, ReceiptResponse>(HttpMethod.Post, $"Orders/{order.Id}/{EndpointNames.Receipt}", receiptRequest);
                }));
            }
            else
            {
                receiptResponse = _networkClientWrapper.GetResponse<ReceiptRequest, ReceiptResponse>(HttpMethod.Post, $"Orders/{order.Id}/{EndpointNames.Receipt}", receiptRequest);
            }

            return receiptResponse;
        }

        /// <summary>
        /// This function is called when the lookup button on the initialize generic loyalty screen is clicked
        /// </summary>
        /// <param name="order">Order</param>
        public bool LookupCustomer(State.Order order)
        {
            try
            {
                // An order that already has an account number is refused with a message rather
                // than looked up again.
                if (!string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    _dialogBoxHandler?.Show(UserMessages.CustomerAlreadyAssigned);
                    return false;
                }

                // The prompt's result, which is null when no dialog handler exists, is passed to
                // Lookup with message display on and no offer code.
                GenericLoyaltyAccountInfo loyaltyAccountInfo = _dialogBoxHandler?.PromptForAccountInfo();
                return _lookupHandler.Lookup(order, loyaltyAccountInfo, true, "");
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return false;
        }

        /// <summary>
        /// Handle the exceptions thrown by the loyalty provider
        /// </summary>
        /// <param name="exception">Thrown Exception by the provider</param>
        public void HandleException(Exception exception)
        {
            // Public so that other code can share the same error policy.
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }
            else if (exception is NotSupportedException)
            {
                // NotSupportedException is wrapped so that callers see only LoyaltyException.
                var loyaltyException = new LoyaltyException(exception);
                LogError(loyaltyException);
                throw loyaltyException;
            }
            else
            {
                // Any other exception is logged and swallowed, and the calling method falls
                // through to its default return value.
                LogError(exception);
            }
        }

        /// <summary>
        /// Logs a generic information
        /// </summary>
        /// <param name="logInformation">Information to log</param>
        private void LogInformation(string logInformation)
        {
            _logger?.LogInformation($"Generic loyalty - {logInformation}");
        }

        /// <summary>
        /// Logs Error
        /// </summary>
        /// <param name="logError">Error Message</param>
        private void LogError(string logError)
        {
            _logger?.LogError($"Generic loyalty - {logError}");
        }

        /// <summary>
        /// Logs an exception
        /// </summary>
        /// <param name="exception">Exception Message</param>
        /// <param name="callingMethod">Calling Method name</param>
        private void LogError(System.Exception exception, [CallerMemberName] string callingMethod = "")
        {
            // CallerMemberName fills in the caller. Every exception-logging call here comes from
            // HandleException, so the entry reads "Generic loyalty error in HandleException".
            _logger?.LogError(exception, "Generic loyalty error in " + callingMethod);
        }

        /// <summary>
        /// Overloaded method of Lookup.
        /// Used for processing qr code data and creating a generic loyalty customer account investigation on POS.
        /// </summary>
        public bool LookupCustomer(State.Order order, LoyaltyAccountInfo userLookupInfo, bool showMessage = true)
        {
            try
            {
                // The core lookup info is converted first; showMessage is passed through and no
                // offer code is sent.
                return _lookupHandler.Lookup(order, GenericLoyaltyAccountInfo.FromLoyaltyAccountInfo(userLookupInfo), showMessage, "");
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return false;
        }

        /// <summary>
        /// This function is called when an order is loaded in POS for editing
        /// </summary>
        /// <param name="order">Order</param>
        public bool ModifyOrder(State.Order order)
        {
            try
            {
                // Null orders and orders with no customer return false without validation.
                if (order is null || !order.CustomerAssigned)
                {
                    return false;
                }

                _validateHandler.Validate(order);
            }
            catch (Exception exception)
            {
                HandleException(exception);

                return false;
            }

            return true;
        }

        /// <summary>
        /// This function is called when Qr code is scanned on terminal
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="accountData">scanned Qr code data</param>
        /// <param name="showMessage"></param>
        public bool ProcessLoyaltyAccountData(State.Order order, string accountData, bool showMessage = true)
        {
            try
            {
                // FromQRCode throws on null or empty scan data, and that exception lands in the
                // catch below like any lookup failure.
                GenericLoyaltyAccountInfo loyaltyAccountInfo = GenericLoyaltyAccountInfo.FromQRCode(accountData);
                // Returns false when no lookup handler exists.
                return _lookupHandler?.Lookup(order, loyaltyAccountInfo, showMessage, "") ?? false;
            }
            catch (Exception exception)
            {
                // With messages enabled, any failure is only shown to the user and false is
                // returned; otherwise it goes through HandleException.
                if (showMessage)
                {
                    _dialogBoxHandler?.Show(exception.Message);
                }
                else
                {
                    HandleException(exception);
                }
            }

            return false;
        }

        /// <summary>
        /// This method is called when item(s) are added to an order that contains a customer.
        /// </summary>
        /// <param name="order">Order that was modified.</param>
        /// <param name="accountInfo">Terminal customer</param>
        public void RedeemRewards(State.Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                // When GetActiveItems() returns null, the comparison with 0 is false, so IsEmpty
                // alone decides.
                if (order.GetActiveItems()?.Count() == 0 || order.IsEmpty())
                {
                    _dialogBoxHandler?.Show(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                    return;
                }

                if(!order.CustomerAssigned)
                {
                    // With no customer on the order, the only route is entering a reward code, and
                    // only when the API configuration allows it.
                    if (!_loyaltyConfigurationsFromAPI.SupportsEnteringRewardCode)
                    {
                        return;
                    }

                    var offerCode = PromptForOfferCode();
                    if (offerCode != null)
                    {
                        // An empty account info carries no identifier, so the lookup relies on the
                        // offer code alone.
                        _lookupHandler.Lookup(order, new GenericLoyaltyAccountInfo(), true, offerCode);
                    }
                }
                else
                {
                    // With a customer assigned, the lookup re-runs for that account number with no
                    // offer code.
                    _lookupHandler.Lookup(order, GenericLoyaltyAccountInfo.FromAccountNumber(order.CustomerAccountNumber), true, "");
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        private string PromptForOfferCode()
        {
            // Returns null when keyboard entry is not confirmed or the text is empty, so the
            // caller skips the lookup.
            if (_orderingFunctionHelper.GetKeyboardText(Properties.Resources.ScanOrEnterRewardCode, null, 0, true, Properties.Resources.ScanOrEnterRewardCode, false, out string getKeyboardTextResult) && !string.IsNullOrEmpty(getKeyboardTextResult))
            {
                return getKeyboardTextResult;
            }

            return null;
        }

        /// <summary>
        /// This function will be called when a user is ejected from an order. Any custom information attached to the order should be removed at this time.
        /// </summary>
        /// <param name="order"></param>
        public void RemoveCustomerFromOrder(State.Order order)
        {
            try
            {
                // Both customer data values are cleared before any rewards are voided.
                order.ClearAdditionalDataValue(Constants.CustomerName);
                order.ClearAdditionalDataValue(Constants.PointsBalance);
                // Only loyalty-award discounts whose ExternalLoyaltyAccount parses as a Reward are
                // collected; the void call is made only if there is at least one.
                List<Reward> rewardsInOrder = _orderHelper.GetAllRewardsInOrder(order);

                if (rewardsInOrder.Any())
                {
                    _rewardsHandler.Void(order, rewardsInOrder);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// No-op; account activation is not handled by this provider.
        /// </summary>
        public void ActivateAccount(LoyaltyAccountInfo accountInfo, State.Order order)
        {
            // Intentionally left out
        }

        /// <summary>
        /// No-op; card activation is not voided here.
        /// </summary>
        public void VoidActivateCard(Syrator.Credit.IGiftCard card, State.Order order)
        {
            // Intentionally left out
        }

        #endregion IExternalLoyaltyProvider

        #region IRewardsRedeemableLoyalty

        /// <summary>
        /// No-op on reopen.
        /// </summary>
        public void ReopenOrder(State.Order order)
        {
            // Intentionally left out
        }

        public void VoidRewards(State.Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                // Of the given discount ids, only those matching active loyalty-award discounts
                // with a parseable Reward are voided; other ids are ignored.
                List<Reward> rewardsInOrderToVoid = _orderHelper.GetRewardsInOrderByDiscountIds(order, orderDiscountIds);

                if (rewardsInOrderToVoid.Any())
                {
                    _rewardsHandler.Void(order, rewardsInOrderToVoid);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        #endregion IRewardsRedeemableLoyalty
    }
}
