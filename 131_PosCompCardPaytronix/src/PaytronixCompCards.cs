/*
 * Runs Paytronix comp card work for the POS: redeeming rewards on an order, voiding redeemed
 * discounts, and loading and activating comp cards sold as order items. The full constructor
 * builds the shared collaborators: connection properties from settings, one Paytronix processor, a
 * caller over both, and a TransactionRedeem and LookupHandler that reuse them. Redeem and
 * VoidDiscounts call LoadMap before any other Paytronix work, and LoadAndActivate calls it for
 * each matched card item. LoadMap fetches the wallet map once per instance and caches it in
 * _wallets, which the later steps use to pick wallets. Each public operation catches its own
 * errors and logs them; Redeem and VoidDiscounts also show them in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Messages.Guest;
using Syrator.Gift.Paytronix.Structures;
using Pos.CompCard.Core;
using Pos.CompCard.Paytronix.Handlers.Lookup;
using Pos.CompCard.Paytronix.Handlers.Redeem;
using Pos.Loyalty.Paytronix;
using Pos.Loyalty.Paytronix.Handlers.Response;
using Pos.CompCard.Paytronix.Properties;
using Pos.Groups;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Syrator.Credit;

namespace Pos.CompCard.Paytronix
{
    public class PaytronixCompCards : ICompCard
    {
        /// <summary>
        /// Put in front of the exception text when the wallet-map request fails with a
        /// communication error.
        /// </summary>
        private const string ErrorPrefix = "Paytronix is currently unavailable:\n";
        private IMessageBox _messageBox;
        private ILogger _logger;
        private readonly ClientInterface _clientInterface;
        /// <summary>
        /// Set only after a successful map load. While it is false, every LoadMap call sends a new
        /// loadMap request, so a failed load is retried on the next operation.
        /// </summary>
        private bool _mapLoaded;
        private readonly ConnectionProperties _connectionProperties;
        private readonly ILoyaltyPaytronix _paytronixProcessor;
        private IPaytronixCaller _paytronixCompCardsCaller;
        /// <summary>
        /// Wallets from the loadMap response. LoadAndActivate matches a discount's numeric
        /// ExternalId against each wallet's discountObjectNumber.
        /// </summary>
        private List<wallet> _wallets;
        private readonly LookupHandler _lookupHandler;
        private ITransactionRedeem _transactionRedeem;
        private IWindowControllerWrapper _windowController;

        /// <summary>
        /// Alias for device settings object.
        /// </summary>
        private LocationSettings LocationSettings => _clientInterface;

        /// <summary>
        /// Read from the client interface on every access; because it is virtual, a subclass can
        /// return its own ids.
        /// </summary>
        protected virtual int CurrentEmployeeId => _clientInterface.CurrentEmployeeId;

        protected virtual int CurrentTerminalId => _clientInterface.CurrentTerminalId;

        /// <summary>
        /// Construction order follows dependencies. The caller needs the connection properties and
        /// processor, TransactionRedeem needs the caller, window controller and message box, and
        /// LookupHandler needs TransactionRedeem. The as cast leaves _clientInterface null when the
        /// supplied interface is some other type.
        /// </summary>
        public PaytronixCompCards(CompCardConstructorParameters compCardConstructorArguments)
        {
            _logger = compCardConstructorArguments.LoggerFactory.CreateLogger<PaytronixCompCards>();
            _clientInterface = compCardConstructorArguments.ClientInterface as ClientInterface;
            _connectionProperties = GetConnectionProperties(compCardConstructorArguments.IntegrationSettingsFactory);
            _paytronixProcessor = new Syrator.Gift.Paytronix.Paytronix(compCardConstructorArguments.LoggerFactory);
            _paytronixCompCardsCaller = new PaytronixCaller(_connectionProperties, _paytronixProcessor);
            _windowController = new WindowControllerWrapper();
            _messageBox = new MessageBox();
            _transactionRedeem =
                new TransactionRedeem(_clientInterface, _logger, _paytronixCompCardsCaller, _windowController, _messageBox);

            _lookupHandler = new LookupHandler(_logger, _clientInterface, _paytronixProcessor, _connectionProperties,
                _transactionRedeem, _messageBox);
        }

        /// <summary>
        /// Sets only the message box; logger, client interface, processor and handlers stay null. A
        /// null messageBox argument is replaced with a new MessageBox.
        /// </summary>
        public PaytronixCompCards(ILoggerFactory loggerFactory, IMessageBox messageBox = null)
        {
            _messageBox = messageBox ?? new MessageBox();
        }

        public PaytronixCompCards(ILoggerFactory loggerFactory)
            : this(loggerFactory, new MessageBox())
        {
        }

        /// <summary>
        /// Marking the map as loaded makes LoadMap return true without a network call, so wallets
        /// have to come from SetWallets.
        /// </summary>
        public PaytronixCompCards(ILoggerFactory loggerFactory, ITransactionRedeem transactionRedeem)
            : this(loggerFactory)
        {
            _transactionRedeem = transactionRedeem;
            _mapLoaded = true;
        }

        public void Redeem(IOrder order)
        {
            _logger?.LogDebug("Starting Paytronix Comp Cards Redeem " + GetOrderIdPrefix(order.Id.ToString()) + ": ");
            try
            {
                // A zero or negative total stops here with a message, before any Paytronix request
                // is sent.
                if (order.Total <= 0)
                {
                    _messageBox.Show(Properties.Resources.CompCardNegativeBalance);
                    return;
                }

                // Lookup runs only when the wallet map is available. When LoadMap fails it has
                // already shown its message, and Redeem ends without showing another.
                if (LoadMap(CurrentEmployeeId, CurrentTerminalId))
                    _lookupHandler.Lookup((Order)order, CurrentEmployeeId, CurrentTerminalId, _wallets);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message, ex);
                _messageBox.Show(ex.Message);
            }
        }

        public void VoidDiscounts(IOrder order, IEnumerable<int> orderDiscountIds)
        {
            _logger?.LogDebug("Starting Paytronix Comp Cards Void Redeem " + GetOrderIdPrefix(order.Id.ToString()) + ": ");
            try
            {
                // The same map guard as in Redeem, but with no total check, so voids go ahead for
                // any order total.
                if (LoadMap(CurrentEmployeeId, CurrentTerminalId))
                    _transactionRedeem.VoidRewards(order, orderDiscountIds, CurrentEmployeeId, CurrentTerminalId, _wallets);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message, ex);
                _messageBox.Show(ex.Message);
            }
        }

        private ConnectionProperties GetConnectionProperties(Syrator.Integration.Settings.IIntegrationSettingsFactory factory)
        {
            LogMethod(string.Empty, "GetConnectionProperties", "");
            PaytronixSettings settings = factory.GetCompCardSettings<PaytronixSettings>();
            return new ConnectionProperties(settings.Username, settings.Password, settings.MerchantId, settings.StoreCode, settings.Url);
        }

        private bool LoadMap(int employeeId, int terminalId)
        {
            LogMethod(string.Empty, "LoadMap", "");
            if (!_mapLoaded)
            {
                // The header carries the fixed program id "PX" and order id "0", together with the
                // current employee and terminal.
                var request = new LoadMapRequest
                {
                    headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", employeeId, terminalId, "0"),
                    storeAndForward = false
                };

                LoadMapResponse response = null;
                try
                {
                    // The request runs inside the wait action that shows the contacting message.
                    // The lambda assigns response, which is read once the action returns.
                    Windows.WindowController.PerformWaitAction(Properties.Resources.ContactingCompCardsProcessor, () =>
                    {
                        response = _paytronixProcessor.Process<LoadMapRequest, LoadMapResponse>(request, _connectionProperties, "loadMap", "transaction");
                        ResultHandler.CheckResult(response);
                    }, false);
                }
                catch (CardProcessorCommunicationException ex)
                {
                    _messageBox?.Show(ErrorPrefix + ex.Message);
                    return false;
                }
                // If response.wallets is null, the List constructor throws ArgumentNullException
                // before _mapLoaded is set, so the next call tries again.
                _wallets = new List<wallet>(response.wallets);
                _mapLoaded = true;
            }

            return true;
        }

        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation, "Beginning logic for method: " + methodName);
        }

        private string GetOrderIdPrefix(string orderIdString)
        {
            long orderId;
            // A numeric id such as "123" becomes "[123==" plus the encoded form from OrderIdHelper
            // plus "]". An id that does not parse as long gives an empty prefix, so the debug line
            // carries no id.
            return !long.TryParse(orderIdString, out orderId) 
                ? string.Empty 
                : "[" + orderIdString + "==" + Ordering.OrderIdHelper.ToString(orderId, new GroupSettings { EncodeOrderIds = true }) + "]";
        }

        public string PrintBalance(IOrder order)
        {
            var result = "";
            try
            {
                // Without a card number nothing is printed, even when a balance is stored. With
                // both values the result is "number,balance"; with only a number it is the number
                // alone.
                var printableCustomerNumber = order?.AdditionalData?.GetValue(CompCardField.CardNumber.ToString()) ?? "";
                if (!string.IsNullOrEmpty(printableCustomerNumber))
                { 
                    result += printableCustomerNumber;
                    var printableBalance = order.AdditionalData.GetValue(CompCardField.Balance.ToString()) ?? "";
                    if (!string.IsNullOrEmpty(printableBalance))
                    { 
                        result += "," + printableBalance;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, and whatever text was built before the exception is
                // returned.
                _logger?.LogError(e.Message, e);
            }

            return result;
        }

        protected virtual Items GetCompCardItems()
        {
            Items compCardItems = new Items();

            try
            {
                // Keeps only items flagged IsCompCard. On any exception, the empty collection
                // created above is returned.
                compCardItems.FromIEnumerable(_clientInterface?.Items?.Values?.Where(x => x.IsCompCard));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message, ex);
            }

            return compCardItems;
        }

        protected virtual Discounts GetExternalIdDiscounts()
        {
            Discounts externalDiscounts = new Discounts();

            try
            {
                // Keeps discounts with a non-empty ExternalId, the only ones LoadAndActivate can
                // map to a wallet. Errors yield the empty collection.
                externalDiscounts.FromIEnumerable(_clientInterface?.Discounts?.Values?.Where(x =>
                    !string.IsNullOrEmpty(x.ExternalId)));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex.Message, ex);
            }

            return externalDiscounts;
        }

        public bool LoadAndActivate(IOrder order)
        {
            LogMethod(order.Id.ToString(), "LoadAndActivate", "");
            // result records whether any comp card item was found, and any failure clears
            // orderSuccessful. failureMessage keeps the text of the last failure, and later items
            // are still processed after one fails.
            var result = false;
            var orderSuccessful = true;
            var failureMessage = "";
            try
            {
                var orderItems = order?.GetActiveOrderItems()?.Select(x => x as OrderItem)?.ToList();
                var compCardItems = GetCompCardItems();
                if (orderItems != null)
                {
                    foreach (var orderItem in orderItems)
                    {

                        // Order items are matched to comp card items by item id; items that are
                        // not comp cards are skipped and do not affect the outcome.
                        if (compCardItems.Values.Select(x => x.Id).Contains(orderItem.ItemId))
                        {
                            result = true;

                            var amount = orderItem?.AdditionalData?.GetValue(CompCardField.RemainingBalance.ToString());
                            var printableCardNumber = orderItem?.AdditionalData?.GetValue(CompCardField.CardNumber.ToString());
                            if (!string.IsNullOrEmpty(amount) && !string.IsNullOrEmpty(printableCardNumber))
                            {
                                // First cannot fail here, because the Contains check above already
                                // found this id.
                                var discountId = compCardItems.Values.First(x => x.Id == orderItem.ItemId)
                                    .DiscountId;
                                var discount = GetExternalIdDiscounts().Values
                                    .FirstOrDefault(x => x.Id == discountId);

                                if (discount != null)
                                {
                                    int externalId;
                                    // A missing or non-numeric ExternalId becomes 0, which is then
                                    // compared with each wallet's discountObjectNumber like any
                                    // other value.
                                    externalId = int.TryParse(discount.ExternalId, out externalId) ? externalId : 0;
                                    var compCardAmount = ValidateCompCardAmount(amount);
                                    // If LoadMap fails, it has already shown the error, so only
                                    // orderSuccessful is cleared and no further message is set.
                                    if (LoadMap(CurrentEmployeeId, CurrentTerminalId))
                                    {
                                        // A null _wallets list also leads to the wallet-not-found
                                        // branch.
                                        var wallet = _wallets?.Find(x => x.discountObjectNumber == externalId);
                                        if (wallet != null)
                                        {
                                            _logger?.LogInformation($"Sending LoadActivate call to paytronix for CardNumber: {CardHelper.MaskGiftCardNumber(printableCardNumber)}, for amount: {compCardAmount}");
                                            if (!_transactionRedeem.LoadAndActivate(order, wallet, printableCardNumber, compCardAmount, CurrentEmployeeId, CurrentTerminalId))
                                            {
                                                orderSuccessful = false;
                                                failureMessage = "Comp Card Activation failed";
                                            }
                                        }
                                        else
                                        {
                                            failureMessage = "Failed to find wallet";
                                            orderSuccessful = false;
                                        }
                                    }
                                    else
                                    {
                                        orderSuccessful = false;
                                    }
                                }
                                else
                                {
                                    failureMessage = "Failed to find comp card discounts";
                                    orderSuccessful = false;
                                }
                            }
                            else
                            {
                                failureMessage = "Invalid Comp Card Amount or Card Number";
                                orderSuccessful = false;
                            }
                        }
                    }
                }

                // Example: with two comp card items, where the first has no wallet and the second
                // activates, result is true, orderSuccessful is false and the message is "Failed
                // to find wallet", so false is returned. With no comp card items the method
                // returns true without sending any request.
                if (result)
                {
                    if (orderSuccessful)
                    {
                        _logger?.LogInformation("Comp Card(s) successfully loaded");
                        DisplayMessage("Comp Card activated/loaded");
                        return true;
                    }

                    // When the only failures came from LoadMap, failureMessage is empty and
                    // DisplayMessage shows nothing more.
                    _logger?.LogError(failureMessage);
                    DisplayMessage(failureMessage);
                    return false;
                }
                _logger?.LogInformation("No comp cards to load/activate");
                return true;
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged without a message box, and the method reports
                // failure.
                _logger?.LogError(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Strips leading and trailing '$' and ',' only. For example, "$25.00" gives 25.00, while
        /// "solmeren" or an inner comma in the wrong form gives 0. A null amount is ruled out by the
        /// caller's check.
        /// </summary>
        private decimal ValidateCompCardAmount(String amount)
        {
            // decimal.TryParse here uses the current culture with NumberStyles.Number, so under an
            // en-US culture "$1,000.50" trims to "1,000.50" and parses as 1000.50.
            return decimal.TryParse(amount.Trim('$', ','), out var compCardAmount) ? compCardAmount : 0m;
        }

        /// <summary>
        /// Null or empty text is skipped, so no blank box appears when the failure message was
        /// never set. Because it is virtual, a subclass can replace the display.
        /// </summary>
        protected virtual void DisplayMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Windows.PosClientMessageBox.Show(message, Windows.Enums.MessageBoxButtonType.OK);
            }
        }

        /// <summary>
        /// Replaces the cached wallets. Unless _mapLoaded is already true, the next LoadMap call
        /// overwrites them with the loaded map.
        /// </summary>
        protected void SetWallets(List<wallet> wallets)
        {
            _wallets = wallets;
        }
    }
}
