/*
 * Connects the point-of-sale order flow to the FENVIVIA loyalty service: it looks up a customer by
 * account number, assigns them to the order, applies promotions the service returns and lets the
 * cashier redeem points as a discount, then reports the final transaction when the order closes.
 * Each request is built from the order's non-deleted items, its tenders, and a transaction id and
 * date kept in the order's additional data, so later calls for the same order reuse them. The ids
 * of discounts added from promotions are kept there as a comma-separated list, so they can be
 * removed and re-added on each modification and left out of the redeemed-points total. The latest
 * balance response is serialized into the order and read back to print the receipt summary. Most
 * public entry points catch exceptions and pass them to HandleFenviviaException, which picks a
 * dialog message by exception type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Syrator.Credit;
using Pos.Core;
using Pos.Loyalty.Core;
using Pos.Loyalty.FENVIVIA.Client;
using Pos.Loyalty.FENVIVIA.Constants;
using Pos.Loyalty.FENVIVIA.Entity;
using Pos.Loyalty.FENVIVIA.Exception;
using Pos.Loyalty.FENVIVIA.Helpers;
using Pos.Loyalty.FENVIVIA.Properties;
using Pos.Loyalty.FENVIVIA.Request;
using Pos.Loyalty.FENVIVIA.Response;
using Pos.Loyalty.FENVIVIA.Windows;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Loyalty.FENVIVIA
{
    /// <summary>
    /// Loyalty provider that keeps its per-order state (transaction id and date, customer title,
    /// balance data, auto-added discount ids) in order additional data under keys built by
    /// GetFieldName from FenviviaField names.
    /// </summary>
    public class FenviviaLoyaltyProvider : LoyaltyProviderBase, IExternalLoyaltyProvider, IRewardsRedeemableLoyalty,
        IOnlineOrderLoyalty
    {
        /// <summary>
        /// Settings loaded once in the constructor; supplies retailer, store, endpoint, retry
        /// values and the discount id used for every discount this provider adds.
        /// </summary>
        private readonly FenviviaSettings _settings;
        /// <summary>
        /// Either the injected client, pointed at the configured endpoint, or one built in the
        /// constructor from the settings.
        /// </summary>
        private readonly IFenviviaExternalClient _externalClient;

        /// <summary>
        /// Window wrapper that asks the cashier for an account number; it can be injected,
        /// otherwise one is built on OwnerWindow.
        /// </summary>
        private ICustomerLookupWindowWrapper _customerLookupWindowWrapper;

        public bool CanCancelGetCustomerInformation => false;

        /// <summary>
        /// True here, so redemptions are expected to be revisited when the order changes, which
        /// ModifyOrder does by re-sending the transaction and re-applying promotions.
        /// </summary>
        public bool ModifyRedemptionsWhenOrderModified => true;

        public bool IsSameAsGiftCardProvider => false;

        public bool SupportsEnterLoyaltyCodeCommand => false;

        // Common options
        public ExternalLoyaltyProviderOptions Options => ExternalLoyaltyProviderOptions.Loyalty;


        public FenviviaLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments,
            IFenviviaExternalClient externalClient, ICustomerLookupWindowWrapper customerLookupWindowWrapper = null) :
            base(loyaltyConstructorArguments)
        {
            // The prefix is set before any logging so every log line from this provider carries
            // it.
            LoyaltyNamePrefix = "FENVIVIA";
            Logger.Prefix = LoyaltyNamePrefix;

            // Settings are read only after the factory has been checked, since the next statement
            // depends on it.
            ValidateIntegrationSettingsFactory(loyaltyConstructorArguments.IntegrationSettingsFactory, nameof(FenviviaLoyaltyProvider));

            // Settings are resolved through the client interface cast to location settings.
            _settings =
                loyaltyConstructorArguments.IntegrationSettingsFactory.GetLoyaltySettings<FenviviaSettings>(
                    (ILocationSettings)ClientInterface);
            ValidateExternalType(_settings, nameof(FenviviaLoyaltyProvider));

            // An injected client keeps its own construction, but its endpoint is still overwritten
            // with the one from settings.
            if (externalClient != null)
            {
                ValidateExternalType(externalClient, nameof(FenviviaLoyaltyProvider));
                externalClient.SetEndpoint(_settings.EndpointUrl);
                _externalClient = externalClient;
            }
            else
            {
                // Without an injected client, one is created with the endpoint and retry count and
                // interval from settings.
                _externalClient = new FenviviaExternalClient(Logger, _settings.EndpointUrl, _settings.MaxRetryAttempts, _settings.RetryIntervalSeconds, null);
            }

            _customerLookupWindowWrapper = customerLookupWindowWrapper ?? new CustomerLookupWindowWrapper(OwnerWindow);

            LogSettingsUsed(_settings);
        }

        /// <summary>
        /// Convenience constructor that builds the default client and lookup window.
        /// </summary>
        public FenviviaLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments) :
            this(loyaltyConstructorArguments, null)
        {
        }

        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Pos.State.Order order)
        {
            throw new NotImplementedException();
        }

        public bool CanCloseOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Sends the final transaction for the order; null orders end in the exception handler and
        /// empty orders return without any request.
        /// </summary>
        public void CloseOrder(Order order)
        {
            LogDebug($"Closing order {order?.Id}");
            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                if (order.IsEmpty())
                {
                    LogDebug("CloseOrder - empty order, exiting " + LoyaltyProviderHelper.GetOrderIds(order));
                    return;
                }

                // An order with a FutureOrder counts as online; the flag is passed to
                // PerformWaitAction, and the log notes that the modal dialog is skipped for it.
                var isOnlineOrder = order.FutureOrder != null;
                if (isOnlineOrder)
                {
                    Logger?.LogInformation("Skipping modal dialog for online order " + LoyaltyProviderHelper.GetOrderIds(order));
                }
                PerformWaitAction(() => CloseOrderInternal(order), isOnlineOrder);
            }
            catch (System.Exception e)
            {
                HandleFenviviaException(e);
            }
        }

        /// <summary>
        /// Reports the finished order in two steps, first a transaction request and then a
        /// transaction-complete request, both using the redeemed-points total and the stored
        /// transaction date. Returns true without any request when no customer is assigned,
        /// otherwise true only when the complete request reports Success.
        /// </summary>
        private bool CloseOrderInternal(Order order)
        {
            if (!order.CustomerAssigned)
            {
                return true;
            }

            var redeemAmount = GetPointsDiscountAmount(order);
            // Uses the date stored by an earlier request so both messages of this close carry the
            // same date; falls back to now when none was stored.
            var transactionDate = GetLastTransactionDate(order);
            // This call also persists transaction id, date, store and terminal to the order and
            // saves the returned balance data before the complete request is built.
            MakeTransactionRequest(order, redeemAmount, transactionDate);

            List<FenviviaOrderItem> fenviviaOrderItems = GetFenviviaOrderItems(order);
            // Returns the id already persisted by the transaction request just sent, so both
            // messages share it.
            var transactionId = GetTransactionId(order);
            List<CoreTender> tenders = GetTenders(order);

            var msg = new FenviviaTransactionCompleteRequest(
                order.Id.ToString(),
                _settings.RetailerId,
                _settings.StoreId,
                Convert.ToInt64(ClientInterface.CurrentTerminal?.Number),
                ClientInterface.CurrentEmployeeId,
                transactionId,
                order.CustomerAccountNumber,
                fenviviaOrderItems,
                redeemAmount,
                transactionDate,
                tenders,
                order.Total);

            var (response, status) = PerformWaitAction(() => _externalClient.TransactionCompleteRequest(msg));
            // Balance data from the complete request replaces what the transaction request saved,
            // so the receipt shows the final figures.
            SaveBalanceDataToOrder(order, response);
            var success = status == FenviviaResponseStatus.Success;
            if (!success) Logger?.LogInformation($@"FENVIVIA {nameof(CloseOrderInternal)} request returned unsuccessful status {status}");
            return success;
        }

        /// <summary>
        /// Returns the customer title saved at assignment as the order label, or an empty string
        /// when the order is null, has no title or reading it fails.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            LogDebug($"Retrieving label of order {order?.Id}");
            try
            {
                if (order == null)
                {
                    return "";
                }

                string customerTitle =
                    order.GetAdditionalDataValue(
                        GetFieldName(FenviviaField.CustomerTitle.ToString()));
                if (!string.IsNullOrWhiteSpace(customerTitle))
                {
                    return customerTitle;
                }
            }
            catch (System.Exception e)
            {
                HandleException(e);
            }

            return string.Empty;
        }


        /// <summary>
        /// Builds the loyalty section of the receipt from balance data that SaveBalanceDataToOrder
        /// serialized into the order; returns an empty print job when no account number is on the
        /// order or no balance data can be read back.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            var printJob = new PrintJob();

            if (!IsFenviviaCustomerAssigned(order))
            {
                return printJob;
            }

            var balanceData =
                order.GetAdditionalDataValue(GetFieldName(FenviviaField.BalanceData.ToString()))
                    .XmlDeserializeFromString<FenviviaBalancePromotionDataResponse>();
            if (balanceData == null)
            {
                return printJob;
            }

            printJob.AddNewLine();
            printJob.AddCenteredLine(Properties.Resources.MyRewards);
            printJob.AddNewLine();
            // The title line repeats the customer title stored at assignment.
            printJob.AddLine($@"{Properties.Resources.ReceiptTitle} {order.GetAdditionalDataValue(GetFieldName(FenviviaField.CustomerTitle.ToString()))}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptPointsBalance, $@"{balanceData.PointsBalance}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptPointsRedeemed, $@"{balanceData.PointsRedeemed}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptPointsEarned,
                $@"{balanceData.PointsEarned}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptDrinkRefillCredits, $@"{balanceData.DrinkCredits}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptShowerCredits, $@"{balanceData.ShowerCredits}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptTirePassCredits, $@"{balanceData.TirePassCredits}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptLoyaltyStatus, $@"{balanceData.LoyaltyStatus ?? ""}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptGalsToGold,
                $@"{balanceData.GalsToGold}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptGalsToPlatinum,
                $@"{balanceData.GalsToPlatinum}");
            printJob.AddLeftAndRightLine(Properties.Resources.ReceiptGalsToDiamond,
                $@"{balanceData.GalsToDiamond}");
            printJob.AddNewLine();

            // Free-form lines supplied by the service are printed verbatim after the fixed fields.
            foreach (string line in balanceData.LinesToPrint)
            {
                printJob.AddLine(line);
            }

            return printJob;
        }

        /// <summary>
        /// Interactive lookup: refuses when an account number is already on the order, otherwise
        /// asks the cashier for one; a blank entry returns false without contacting the service.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            LogDebug($"Looking up customer for order {order?.Id}");
            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }
                if (IsFenviviaCustomerAssigned(order))
                {
                    ShowMessageDialog(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                LoyaltyAccountInfo accountInfo = PromptForAccountInfo();
                return accountInfo != null && LookupCustomerInternal(order, accountInfo);
            }
            catch (System.Exception exception)
            {
                // An offline failure is wrapped in the customer-assign offline type so
                // HandleFenviviaException shows the assign-specific message instead of the general
                // offline text.
                if (exception is FenviviaOfflineException)
                {
                    HandleFenviviaException(new FenviviaCustomerAssignOfflineException(exception.Message));
                }
                else
                {
                    HandleFenviviaException(exception);
                }
            }

            return false;
        }

        /// <summary>
        /// Same as the interactive lookup, but with the account supplied by the caller; a null
        /// accountInfo returns false. The showMessage flag is not read here.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            LogDebug($"Looking up customer w/ LoyaltyAccountInfo for order {order?.Id}");
            try
            {
                if (order == null)
                {
                    throw new ArgumentNullException(nameof(order));
                }

                if (IsFenviviaCustomerAssigned(order))
                {
                    ShowMessageDialog(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                return accountInfo != null && LookupCustomerInternal(order, accountInfo);
            }
            catch (System.Exception exception)
            {
                // Offline failures are rewrapped the same way as in the interactive lookup.
                if (exception is FenviviaOfflineException)
                {
                    HandleFenviviaException(new FenviviaCustomerAssignOfflineException(exception.Message));
                }
                else
                {
                    HandleFenviviaException(exception);
                }
            }

            return false;
        }

        /// <summary>
        /// Re-sends the transaction after the order changed and refreshes the auto-applied
        /// promotions; returns false for a null order or one without an account number.
        /// </summary>
        public bool ModifyOrder(Order order)
        {
            LogDebug($"Modifying order {order?.Id}");
            try
            {
                if (order == null || !IsFenviviaCustomerAssigned(order))
                {
                    return false;
                }

                var discountAmount = GetPointsDiscountAmount(order);

                // The current time is sent, and MakeTransactionRequest persists it, so later calls
                // that read the stored date see this modification's time.
                var (response, status) = MakeTransactionRequest(order, discountAmount, DateTime.Now);
                var success = status == FenviviaResponseStatus.Success;
                if (!success) Logger?.LogInformation($@"FENVIVIA {nameof(ModifyOrder)} request returned unsuccessful status {status}");
                // Runs even when the status is not Success; with a null response or no promotions,
                // the old auto-added discounts are removed and none are added.
                ApplyDiscountAuto(order, response?.Promotions);

                return success;
            }
            catch (System.Exception exception)
            {
                HandleFenviviaException(exception);
                return false;
            }
        }

        /// <summary>
        /// Shared transaction call: persists the transaction date, id, store id and terminal id to
        /// the order, sends the request through PerformWaitAction, saves the returned balance data,
        /// and hands back both the response and the status. redeemAmount is the total points
        /// discount to report, not an increment.
        /// </summary>
        private (FenviviaBalancePromotionDataResponse response, FenviviaResponseStatus status) MakeTransactionRequest(Order order, decimal redeemAmount, DateTime transactionDate)
        {
            List<FenviviaOrderItem> fenviviaOrderItems = GetFenviviaOrderItems(order);
            var transactionId = GetTransactionId(order);
            List<CoreTender> tenders = GetTenders(order);
            // Written with the current culture, which is what DateTime.TryParse in
            // GetLastTransactionDate uses when reading it back.
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.TransactionDate.ToString()), transactionDate.ToString(CultureInfo.CurrentCulture));
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.TransactionId.ToString()), transactionId);
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.OriginalStoreId.ToString()), _settings.StoreId);
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.OriginalPosId.ToString()), ClientInterface.CurrentTerminalId.ToString(CultureInfo.CurrentCulture));

            var msg = new FenviviaTransactionRequest(
                order.Id.ToString(),
                _settings.RetailerId,
                _settings.StoreId,
                Convert.ToInt64(ClientInterface.CurrentTerminal?.Number),
                ClientInterface.CurrentEmployeeId,
                transactionId,
                order.CustomerAccountNumber,
                fenviviaOrderItems,
                redeemAmount,
                transactionDate,
                tenders,
                order.Total);

            var (response, status) = PerformWaitAction(() => _externalClient.TransactionRequest(msg));

            SaveBalanceDataToOrder(order, response);

            return (response, status);
        }

        /// <summary>
        /// Reads the persisted transaction date; if it is missing or does not parse, the current
        /// time is used, so callers always get a date.
        /// </summary>
        private DateTime GetLastTransactionDate(Order order)
        {
            var transactionDateString = order.GetAdditionalDataValue(GetFieldName(FenviviaField.TransactionDate.ToString()));
            if (!DateTime.TryParse(transactionDateString, out var transactionDate))
            {
                return DateTime.Now;
            }

            return transactionDate;
        }

        /// <summary>
        /// Handles scanned or swiped account data by turning it straight into account info and
        /// running the lookup; any exception is only logged with the data masked and returns false,
        /// so no error dialog appears.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            LogDebug($"Processing Loyalty AccountData for order {order?.Id}");
            try
            {
                if (IsFenviviaCustomerAssigned(order))
                {
                    ShowMessageDialog(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                LoyaltyAccountInfo accountInfo = LoyaltyAccountInfo.FromAccountNumber(accountData);
                return LookupCustomerInternal(order, accountInfo);
            }
            catch (System.Exception)
            {
                LogDebug(
                    $"{nameof(ProcessLoyaltyAccountData)} - {LoyaltyProviderHelper.GetOrderIds(order)} - error scanning account data \"{CardHelper.MaskNumber(accountData)}\"");
                return false;
            }
        }

        /// <summary>
        /// Lets the cashier redeem points on an order that already has a customer: fetches the
        /// current balance, refreshes auto-applied promotions, then opens the redemption prompt.
        /// Null orders return silently; empty orders or orders without a customer show a message
        /// and stop.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            LogDebug($"Redeeming rewards for order {order?.Id}");
            try
            {
                if (order == null)
                {
                    return;
                }

                if (order.IsEmpty())
                {
                    ShowMessageDialog(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                    return;
                }

                if (!order.CustomerAssigned)
                {
                    ShowMessageDialog(Properties.Resources.RedemptionCannotBeProcessedForUnassignedCustomer);
                    return;
                }

                var customerAccountNumber = order.CustomerAccountNumber;
                // A supplied account overrides the one on the order for the balance inquiry.
                if (accountInfo != null)
                {
                    customerAccountNumber = accountInfo.AccountNumber;
                }

                List<FenviviaOrderItem> fenviviaOrderItems = GetFenviviaOrderItems(order);
                var transactionId = GetTransactionId(order);
                // The stored transaction date is reused so the inquiry matches earlier requests
                // for this order.
                var transactionDate = GetLastTransactionDate(order);
                var request = new FenviviaBalanceInquiryRequest(
                    order.Id.ToString(),
                    _settings.RetailerId,
                    _settings.StoreId,
                    Convert.ToInt64(ClientInterface.CurrentTerminal?.Number),
                    ClientInterface.CurrentEmployee?.Id ?? 1,
                    transactionId,
                    customerAccountNumber,
                    fenviviaOrderItems,
                    transactionDate,
                    order.Total);

                // The second argument is true here, the same flag CloseOrder passes for online
                // orders.
                var (response, status) = PerformWaitAction(() => _externalClient.GetBalanceInquiry(request), true);

                if (status != FenviviaResponseStatus.Success)
                {
                    Logger?.LogInformation($@"FENVIVIA {nameof(RedeemRewards)} request returned unsuccessful status {status}");
                    return;
                }

                // Trimming removes the stray space when either name part is missing, for example
                // only "Ann" gives "Ann".
                var customerName = $@"{response?.FirstName} {response?.LastName}".Trim();

                ApplyDiscountAuto(order, response?.Promotions);

                PromptForRedemption(order, response, customerName);
            }
            catch (System.Exception exception)
            {
                if (exception is FenviviaOfflineException)
                {
                    // Offline failures get the redeem-specific message through their own exception
                    // type.
                    HandleFenviviaException(new FenviviaRedeemRewardsOfflineException(exception.Message));
                }
                else
                {
                    HandleFenviviaException(exception);
                }
            }
        }

        /// <summary>
        /// Clears the stored customer title, transaction id, transaction date and auto-added
        /// discount id list from the order; discounts already on the order and the saved balance
        /// data are left in place.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            LogDebug($"Removing customer from order {order?.Id}");
            try
            {
                ClearCustomerTitle(order);
                ClearTransactionId(order);
                ClearTransactionDate(order);
                ClearOrderAdditionalData(order.Id,
                    GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()));
            }
            catch (System.Exception exception)
            {
                HandleFenviviaException(exception);
            }
        }

        private void ClearTransactionDate(Order order)
        {
            order.ClearAdditionalDataValue(GetFieldName(FenviviaField.TransactionDate.ToString()));
        }

        private void ClearTransactionId(Order order)
        {
            order.ClearAdditionalDataValue(GetFieldName(FenviviaField.TransactionId.ToString()));
        }

        public void ReopenOrder(Order order)
        {
        }

        public void VoidActivateCard(IGiftCard card, Order order)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// First drops the voided ids from the stored auto-added discount list, then, only for a
        /// reopened order, asks the service to void the transaction under the order's transaction
        /// id.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                UpdateAdditionalData(order, orderDiscountIds);

                // On an order that was never reopened only the local list is updated, with no call
                // to the service.
                if (!order.Reopened)
                {
                    return;
                }

                var request = new FenviviaVoidTransactionRequest(
                    order,
                    _settings.RetailerId,
                    _settings.StoreId,
                    Convert.ToInt64(ClientInterface.CurrentTerminal?.Number),
                    ClientInterface.CurrentEmployee?.Id ?? 1,
                    GetTransactionId(order),
                    DateTime.Now);

                var result = PerformWaitAction(() => _externalClient.VoidTransaction(request));

                // Any status other than Success is reported to the cashier by
                // HandleUnsuccessfulResponse.
                if (result != FenviviaResponseStatus.Success)
                {
                    HandleUnsuccessfulResponse(result);
                }
            }
            catch (System.Exception exception)
            {
                HandleFenviviaException(exception);
            }
        }

        private void ClearCustomerTitle(Order order)
        {
            order.ClearAdditionalDataValue(GetFieldName(FenviviaField.CustomerTitle.ToString()));
        }

        /// <summary>
        /// Returns the total of active discounts that use the configured discount id, leaving out
        /// those recorded as auto-added promotions. Example: active discounts of 5.00 (manual
        /// redemption) and 2.00 (listed as auto-added), both on the configured id, give 5.00. With
        /// no stored list every matching discount counts.
        /// </summary>
        private decimal GetPointsDiscountAmount(Order order)
        {
            List<int> itemLevelDiscountIds = GetItemLevelDiscounts(order);
            return itemLevelDiscountIds != null
                ? order.GetActiveDiscounts()
                    .Where(i => i != null && i.DiscountId == _settings.DefaultDiscountId &&
                                !(itemLevelDiscountIds.Contains(i.Id)))
                    .Sum(k => k.Amount)
                : order.GetActiveDiscounts()
                    .Where(i => i != null && i.DiscountId == _settings.DefaultDiscountId)
                    .Sum(k => k.Amount);
        }

        /// <summary>
        /// Returns null when the cashier enters nothing, which callers treat as a cancelled lookup.
        /// </summary>
        private LoyaltyAccountInfo PromptForAccountInfo()
        {
            var accountNumber = _customerLookupWindowWrapper.GetAccountNumber();

            if (string.IsNullOrEmpty(accountNumber))
            {
                return null;
            }

            return LoyaltyAccountInfo.FromAccountNumber(accountNumber);
        }

        /// <summary>
        /// A customer counts as assigned whenever the order carries a non-blank account number;
        /// throws if order is null.
        /// </summary>
        private static bool IsFenviviaCustomerAssigned(Order order)
        {
            return !string.IsNullOrWhiteSpace(order.CustomerAccountNumber);
        }

        /// <summary>
        /// Assigns the account with its masked form and stores the customer name as the order
        /// title; a missing name becomes "FENVIVIA". Always returns true.
        /// </summary>
        protected bool AssignCustomerToOrder(Order order, string accountNumber,
            string customerName)
        {
            var maskedAccountNumber = CardHelper.MaskNumber(accountNumber);
            AssignCustomerToOrderInternal(order, accountNumber, maskedAccountNumber);
            if (string.IsNullOrEmpty(customerName))
            {
                customerName = "FENVIVIA";
            }

            SetOrderCustomerTitle(order, customerName);
            return true;
        }

        protected void SetOrderCustomerTitle(Order order, string customerTitle)
        {
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.CustomerTitle.ToString()), customerTitle);
        }

        /// <summary>
        /// Virtual so the actual assignment call can be replaced, for example in tests.
        /// </summary>
        protected virtual void AssignCustomerToOrderInternal(Order order, string accountNumber, string maskedAccountNumber)
        {
            ClientInterface.AssignCustomer(order.Id, accountNumber, maskedAccountNumber,
                CustomerIdentificationMethod.LoyaltyId);
        }

        /// <summary>
        /// Runs a balance inquiry for the account with the current time as transaction date,
        /// persisting that date first so later requests reuse it. On Success the customer is
        /// assigned; an empty order only gets a message and the assignment, while a non-empty one
        /// also gets auto-applied promotions and the redemption prompt. Any other status shows an
        /// error and returns false without assigning.
        /// </summary>
        private bool LookupCustomerInternal(Order order, LoyaltyAccountInfo accountInfo)
        {
            List<FenviviaOrderItem> fenviviaOrderItems = GetFenviviaOrderItems(order);
            var transactionId = GetTransactionId(order);
            var transactionDate = DateTime.Now;
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.TransactionDate.ToString()), transactionDate.ToString(CultureInfo.CurrentCulture));

            var request = new FenviviaBalanceInquiryRequest(
                order.Id.ToString(),
                _settings.RetailerId,
                _settings.StoreId,
                Convert.ToInt64(ClientInterface.CurrentTerminal?.Number),
                ClientInterface.CurrentEmployee?.Id ?? 1,
                transactionId,
                accountInfo.AccountNumber,
                fenviviaOrderItems,
                transactionDate,
                order.Total);

            var (response, status) = PerformWaitAction(() => _externalClient.GetBalanceInquiry(request));
            if (status == FenviviaResponseStatus.Success)
            {
                string customerName = $"{response.FirstName} {response.LastName}".Trim();

                if (order.IsEmpty())
                {
                    ShowMessageDialog(Properties.Resources.RedemptionCannotBeProcessedForEmptyOrder);
                    return AssignCustomerToOrder(order, accountInfo.AccountNumber, customerName);
                }

                // The customer is assigned before promotions are applied because
                // ApplyDiscountInternal passes the order's account number with each discount.
                var ret = AssignCustomerToOrder(order, accountInfo.AccountNumber, customerName);

                ApplyDiscountAuto(order, response?.Promotions);

                PromptForRedemption(order, response, customerName);

                return ret;
            }

            Logger?.LogInformation($@"FENVIVIA {nameof(LookupCustomerInternal)} request returned unsuccessful status {status}");
            HandleUnsuccessfulResponse(status);
            return false;
        }

        /// <summary>
        /// Asks how much to redeem, checks it with the service and applies at most the allowed
        /// amount. The service is told the existing points discount plus the new amount, and its
        /// maximum redeemable figure caps the result. Example: desired 10.00, existing 4.00,
        /// maximum 12.00 gives max(12.00 - 4.00, 0) = 8.00, which is below 10.00, so the
        /// max-reached message shows 8.00 and a discount of 8.00 is added.
        /// </summary>
        private void PromptForRedemption(Order order, FenviviaBalancePromotionDataResponse points, string customerName)
        {
            var desiredRedeemAmount = PromptForBurn(points, customerName);
            // Zero means the cashier cancelled or chose nothing, so no request is sent.
            if (desiredRedeemAmount <= decimal.Zero)
            {
                return;
            }

            var redeemAmount = desiredRedeemAmount;
            var transactionDate = GetLastTransactionDate(order);
            var orderPointsDiscountAmount = GetPointsDiscountAmount(order);
            // The total sent includes the new amount so the service can judge the full redemption;
            // the status is ignored here.
            var (response, _) = MakeTransactionRequest(order, orderPointsDiscountAmount + redeemAmount, transactionDate);
            // A null response or a negative maximum skips the cap, so the full desired amount is
            // applied.
            if (response?.MaximumRedeemableAmount >= decimal.Zero)
            {
                redeemAmount = Math.Max(response.MaximumRedeemableAmount - orderPointsDiscountAmount, decimal.Zero);

                if (redeemAmount > desiredRedeemAmount)
                {
                    redeemAmount = desiredRedeemAmount;
                }
            }

            if (response?.MaximumRedeemableAmount >= decimal.Zero && redeemAmount < desiredRedeemAmount)
            {
                // The first message is used when no points discount existed yet, the second when
                // this adds to an earlier redemption.
                ShowMessageDialog(orderPointsDiscountAmount == decimal.Zero ?
                    string.Format(Properties.Resources.CustomerRedemptionReached, redeemAmount.ToString("C")) :
                    string.Format(Properties.Resources.CustomerMaxRedemptionReached, redeemAmount.ToString("C")));
            }

            if (redeemAmount > decimal.Zero)
            {
                ApplyDiscount(order, redeemAmount);
            }
        }

        /// <summary>
        /// Returns the order's stored transaction id, generating and persisting one on first use so
        /// every request for the order carries the same id.
        /// </summary>
        private string GetTransactionId(Order order)
        {
            var transactionId =
                order.GetAdditionalDataValue(
                    GetFieldName(FenviviaField.TransactionId.ToString()));
            if (!transactionId.IsNullOrEmpty())
            {
                return transactionId;
            }

            transactionId = GenerateTransactionId(order.Id);
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.TransactionId.ToString()), transactionId);
            return transactionId;
        }

        /// <summary>
        /// Turns the order's payments into tender codes with amounts in whole cents, merging
        /// payments that map to the same code. Example: cash payments of 10.005 and 5.00 become one
        /// entry with code 1 and 1000 + 500 = 1500. Payment types not listed, and credit cards with
        /// an unlisted or unknown card type, leave the code at 0 and are skipped.
        /// </summary>
        private List<CoreTender> GetTenders(Order order)
        {
            LogDebug($"Retrieving tender for order {order?.Id}");

            List<CoreTender> tendersList = new List<CoreTender>();

            if (order?.Payments.Count == 0)
            {
                LogDebug($"No tenders exist for order {order.Id}");
                return tendersList;
            }

            foreach (var t in order.Payments)
            {
                PaymentType? paymentType = t?.Type;
                int tenderId = 0;
                switch (paymentType)
                {
                    case PaymentType.Cash:
                    case PaymentType.StoreCoupon:
                    case PaymentType.PayPal:
                        LogDebug("Applied cash/gift tender");
                        tenderId = 1;
                        break;
                    case PaymentType.CreditCard:
                        // The card type comes from the configured tender that matches the
                        // payment's tender id.
                        CardType? cardType = ClientInterface.Tenders?.GetById(t.TenderId)?.CardType;
                        switch (cardType)
                        {
                            case CardType.Amex:
                                LogDebug("Applied AMEX credit");
                                tenderId = 720;
                                break;
                            case CardType.Discover:
                                LogDebug("Applied Discover credit");
                                tenderId = 730;
                                break;
                            case CardType.Mastercard:
                                LogDebug("Applied Mastercard credit");
                                tenderId = 710;
                                break;
                            case CardType.Visa:
                                LogDebug("Applied Visa credit");
                                tenderId = 700;
                                break;
                        }

                        break;
                    case PaymentType.Debit:
                        LogDebug("Applied debit tender");
                        tenderId = 740;
                        break;
                }

                if (tenderId > 0 && t != null)
                {
                    var index = tendersList.FindIndex(tender => tenderId == tender.TenderId);
                    if (index >= 0)
                    {
                        // Each payment is floored to cents on its own before being added, so
                        // fractions of a cent are dropped per payment, not per total.
                        tendersList[index].Amount =
                            (int)Math.Floor(t.Amount * 100) + tendersList[index].Amount;
                    }
                    else
                    {
                        tendersList.Add(new CoreTender
                        {
                            TenderId = tenderId,
                            Amount = (int)Math.Floor(t.Amount * 100)
                        });

                        LogDebug("Added tender to request");
                    }
                }
            }

            return tendersList;
        }

        /// <summary>
        /// Keeps the low 29 bits of the order id and at most its last 8 digits. Example: 42 gives
        /// "42"; 123456789012 masks to 513350164, which has 9 digits and becomes "13350164".
        /// </summary>
        private string GenerateTransactionId(long orderId)
        {
            var txnIdString = (orderId & 0x1fffffff).ToString();
            if (txnIdString.Length <= 8)
            {
                return txnIdString;
            }

            return txnIdString.Substring(txnIdString.Length - 8);
        }

        /// <summary>
        /// Shows the redemption dialog and returns the amount chosen, or zero when the dialog was
        /// cancelled. If ShowDialog returns false, an error is reported but the view model is still
        /// read afterwards.
        /// </summary>
        protected virtual decimal PromptForBurn(FenviviaBalancePromotionDataResponse points, string customerName)
        {
            var viewModel = new BurnViewModel(points, customerName, OrderingPrintService, ClientInterface);
            var dialog = new BurnDialog(viewModel);
            if (!ShowDialog(dialog))
            {
                HandleException(new System.Exception("Unexpected error occurred in BurnDialog for FenviviaLoyaltyProvider"));
            }

            if (viewModel.WasCanceled)
            {
                return decimal.Zero;
            }

            return viewModel.BurnAmount;
        }

        /// <summary>
        /// Shows the invalid-card text for InvalidCard and the service-contact error for every
        /// other status.
        /// </summary>
        private void HandleUnsuccessfulResponse(FenviviaResponseStatus responseStatus)
        {
            var errorMessage = responseStatus == FenviviaResponseStatus.InvalidCard
                ? Properties.Resources.InvalidCard
                : Properties.Resources.ErrorContactingLoyaltyService;
            if (responseStatus != FenviviaResponseStatus.Success) Logger?.LogInformation($@"FENVIVIA {nameof(HandleUnsuccessfulResponse)} method returned unsuccessful status {responseStatus}");
            if (errorMessage != null)
            {
                ShowMessageDialog(errorMessage);
            }
        }

        /// <summary>
        /// Manual redemption discount; it has an empty description and is not added to the
        /// auto-added list, so GetPointsDiscountAmount counts it.
        /// </summary>
        private void ApplyDiscount(Order order, decimal redeemAmount)
        {
            LogDebug($"Applying discount to order {order.Id}");
            ApplyDiscountInternal(order, redeemAmount, string.Empty);
        }

        /// <summary>
        /// Replaces all previously auto-added promotion discounts with the given promotions, so
        /// repeated calls do not stack them. Only promotions with a positive amount are applied,
        /// and each new discount id is appended to the comma-separated list in additional data, for
        /// example "17" then "17,18".
        /// </summary>
        private void ApplyDiscountAuto(Order order, List<FenviviaPromotions> promotions)
        {
            DeleteAutoAddedDiscounts(order);
            if (promotions?.Count > 0)
            {
                foreach (var promotion in promotions)
                {
                    if (promotion.Amount > decimal.Zero)
                    {
                        LogDebug($"Auto-Applying discount to order {order.Id}");
                        var discountId = ApplyDiscountInternal(order, promotion.Amount, promotion.Description);
                        string previousItemLevelDiscounts =
                            order.GetAdditionalDataValue(GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()));
                        string updatedItemLevelDiscounts = string.IsNullOrEmpty(previousItemLevelDiscounts)
                            ? discountId.ToString()
                            : previousItemLevelDiscounts + "," + discountId.ToString();
                        PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()), updatedItemLevelDiscounts);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the discounts recorded as auto-added and clears their stored list; does nothing
        /// when the order has no discounts or no list is stored.
        /// </summary>
        private void DeleteAutoAddedDiscounts(Order order)
        {
            if (order.Discounts.Any())
            {
                var discountsIdList = GetItemLevelDiscounts(order);
                if (discountsIdList != null)
                {
                    IdList itemLevelDiscountIds = new IdList();
                    itemLevelDiscountIds.AddRange(discountsIdList);
                    ClearOrderAdditionalData(order.Id,
                        GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()));
                    RemoveDiscounts(order, itemLevelDiscountIds);
                }
            }
        }

        /// <summary>
        /// Drops voided discount ids from the stored auto-added list. The list is rewritten only if
        /// at least one voided id was in it; when every listed id was voided, the key stays
        /// cleared.
        /// </summary>
        private void UpdateAdditionalData(Order order, IEnumerable<int> orderDiscountIds)
        {
            var discountsIdList = GetItemLevelDiscounts(order);
            // Deferred query; it is enumerated only after the stored value is cleared, but it
            // reads the list already in memory.
            var updatedDiscounts = discountsIdList?.Except(orderDiscountIds);
            if (discountsIdList != null && orderDiscountIds.Any(i => discountsIdList.Contains(i)))
            {
                ClearOrderAdditionalData(order.Id,
                    GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()));
                if (updatedDiscounts != null)
                {
                    var updatedItemLevelDiscounts = string.Empty;
                    foreach (var item in updatedDiscounts)
                    {
                        updatedItemLevelDiscounts = string.IsNullOrEmpty(updatedItemLevelDiscounts)
                            ? item.ToString()
                            : updatedItemLevelDiscounts + "," + item.ToString();
                    }

                    if (!string.IsNullOrEmpty(updatedItemLevelDiscounts))
                    {
                        PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()), updatedItemLevelDiscounts);
                    }
                }
            }
        }

        /// <summary>
        /// Parses the stored comma-separated id list; returns null when nothing is stored, and
        /// throws if any part is not an integer.
        /// </summary>
        private List<int> GetItemLevelDiscounts(Order order)
        {
            string itemLevelDiscounts =
                order.GetAdditionalDataValue(GetFieldName(FenviviaField.ItemLevelDiscountIds.ToString()));
            return itemLevelDiscounts?.Split(',').Select(int.Parse).ToList();
        }

        /// <summary>
        /// Virtual wrapper over the client interface so tests can intercept clearing additional
        /// data.
        /// </summary>
        protected virtual void ClearOrderAdditionalData(long orderId, string fieldKey)
        {
            ClientInterface.ClearOrderAdditionalData(orderId, fieldKey);
        }

        /// <summary>
        /// Adds a discount with the configured discount id, marked as a loyalty award for the
        /// order's account, and returns its id so callers can track auto-added ones.
        /// </summary>
        protected virtual int ApplyDiscountInternal(Order order, decimal amount, string description)
        {
            return ClientInterface.ApplyDiscount(order.Id, _settings.DefaultDiscountId, amount, decimal.Zero,
                new IdList(), description, Guid.Empty, -1, 0, 0, DiscountSource.LoyaltyAward, order.CustomerAccountNumber);
        }

        protected virtual void RemoveDiscounts(Order order, IdList discountIds)
        {
            foreach (var discountId in discountIds)
            {
                LogDebug($"Removing discounts from order {order.Id}, DiscountId {discountId.ToString()}");
            }

            ClientInterface.RemoveDiscounts(order.Id, discountIds);
        }

        /// <summary>
        /// Stores the response serialized without an XML declaration; GetReceiptSummary
        /// deserializes it later.
        /// </summary>
        private void SaveBalanceDataToOrder(Order order, FenviviaBalancePromotionDataResponse dataResponse)
        {
            PersistToOrderAdditionalData(order, GetFieldName(FenviviaField.BalanceData.ToString()), dataResponse.SerializeWithoutDeclaration());
        }

        /// <summary>
        /// Sends only non-deleted entries, each as its item id and price including modifiers
        /// converted to double.
        /// </summary>
        private List<FenviviaOrderItem> GetFenviviaOrderItems(Order order)
        {
            return order.Entries.Items
                .Where(x => x.Deleted == false)
                .Select(x => new FenviviaOrderItem(x.ItemId, (double)x.PriceWithModifiers)).ToList();
        }

        /// <summary>
        /// The specific offline types are checked before FenviviaOfflineException, so their messages
        /// win. Any other exception shows the general unexpected-error text. HandleException always
        /// runs afterwards.
        /// </summary>
        private void HandleFenviviaException(System.Exception exception)
        {
            // Stays as the general unexpected-error text unless one of the branches below matches.
            string message = Properties.Resources.UnexpectedLoyaltyError;
            if (exception is FenviviaCustomerAssignOfflineException)
            {
                message = Properties.Resources.AssignCustomerOfflineError;
            }
            else if (exception is FenviviaRedeemRewardsOfflineException)
            {
                message = Properties.Resources.RedeemRewardsOfflineError;
            }
            else if (exception is FenviviaOfflineException)
            {
                message = Properties.Resources.RequestFailedOffline;
            }
            else if (exception is EndpointNotFoundException endpointNotFoundException)
            {
                // Only name-resolution, protocol and connection failures inside an
                // endpoint-not-found error become the not-connected message; other web statuses
                // keep the general text.
                if (endpointNotFoundException.InnerException is WebException webException)
                {
                    if (webException.Status == WebExceptionStatus.NameResolutionFailure ||
                        webException.Status == WebExceptionStatus.ProtocolError)
                    {
                        message = Properties.Resources.NotConnectedToFENVIVIA;
                    }
                    else if (webException.Status == WebExceptionStatus.ConnectFailure)
                    {
                        message = Properties.Resources.NotConnectedToFENVIVIA;
                        LogInfo("Register cannot connect to FENVIVIA due to possible vpn issues");
                    }


                }
            }

            if (!string.IsNullOrEmpty(message))
            {
                ShowMessageDialog(message);
            }

            // Runs for every exception, after any dialog has been shown.
            HandleException(exception);
        }
    }
}
