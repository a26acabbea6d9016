/*
 * Implements a Heartland loyalty provider over the Portico stored-value processor, with concrete
 * subclasses supplying the actual card operations (balance, debit, credit, activate, deactivate,
 * replace, void) through abstract methods. The public and explicit interface members wrap private
 * workers in try/catch and send failures through HandleException, which rethrows loyalty errors
 * and only logs the rest. Loyalty state is kept on the order as additional-data name/value pairs:
 * the point balance, the accrual transaction id, notes, reward text and one redemption transaction
 * id per reward discount. A typical flow is lookup (assign the customer and store the balance),
 * optional reward selection (adds discounts), close (void and remove zero-amount rewards, debit
 * points per reward, credit points for the subtotal) and, if needed, reopen (void the accrual and
 * clear its fields).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Syrator.Payment.Heartland;
using Syrator.StoredValue.Heartland;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Extensions;
using Pos.Hardware;
using Pos.Loyalty.Core;
using Pos.Resources;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Exceptions;
namespace Pos.Loyalty.Heartland
{
    using Resources = Pos.Loyalty.Heartland.Properties.Resources;

    public abstract class HeartlandLoyaltyProviderBase : PorticoStoredValueProcessor, IExternalLoyaltyProvider,
        IGiftCardLoyalty, IRewardsRedeemableLoyalty
    {
        /// <summary>
        /// Response code that CloseOrder treats as recoverable: on this code it activates the card
        /// and retries the debit and credit steps instead of failing.
        /// </summary>
        private const int InactiveCardResponseCode = 8;
        private readonly bool _isSameAsGiftCardProvider;
        private readonly ClientInterface _clientInterface;
        private readonly HeartlandConnectionProperties _connectionProperties;
        private readonly HeartlandHelper _helper;
        private readonly HeartlandSettings _heartlandSettings;
        private readonly MerchantAccountType _merchantAccountType;
        private readonly PosMainWindow _ownerWindow;
        public bool ModifyRedemptionsWhenOrderModified => false;
        public bool CanCancelGetCustomerInformation => false;

        public HeartlandConnectionProperties ConnectionProperties => _connectionProperties;
        protected LocationSettings LocationSettings => _clientInterface;
        protected PosMainWindow OwnerWindow => _ownerWindow;
        protected MerchantAccountType MerchantAccountType => _merchantAccountType;
        public bool IsSameAsGiftCardProvider => _isSameAsGiftCardProvider;
        public bool SupportsEnterLoyaltyCodeCommand => false;
        /// <summary>
        /// Card operations that concrete subclasses must supply; every private workflow here
        /// reaches the gateway only through these members.
        /// </summary>
        protected abstract void ActivateCard(IGiftCard card, Order order);
        protected abstract ExecuteGiftCardRewardResult CreditAccount(string accountNumber, decimal purchaseAmount);
        protected abstract void DeactivateCard(IGiftCard giftCard);
        protected abstract ExecuteGiftCardSaleResult DebitAccount(string accountNumber, decimal pointValue);
        protected abstract GetGiftCardBalanceResult GetGiftCardBalance(IGiftCard card);
        protected abstract void ReplaceCard(IGiftCard oldCard, IGiftCard newCard);
        protected abstract void VoidTransaction(int gatewayTransactionId);

        /// <summary>
        /// The settings factory is queried twice: once for the Heartland loyalty settings that
        /// drive the helper and the connection properties, and once for the gift provider name.
        /// </summary>
        protected HeartlandLoyaltyProviderBase(ILogger logger, IClientInterface clientInterface,
            PosMainWindow ownerWindow, Syrator.Integration.Settings.IIntegrationSettingsFactory integrationSettingsFactory) : base(logger)
        {
            _ownerWindow = Guard.ArgumentNotNull(ownerWindow, nameof(ownerWindow));
            Guard.ArgumentNotNull(clientInterface, nameof(clientInterface));
            // The client interface is held as the concrete ClientInterface, because it also serves
            // as the LocationSettings source and is used for discount and customer calls.
            _clientInterface = clientInterface as ClientInterface;
            Guard.ArgumentNotNull(integrationSettingsFactory, nameof(integrationSettingsFactory));
            _heartlandSettings =
                integrationSettingsFactory.GetLoyaltySettings<HeartlandSettings>(_clientInterface);
            // The comparison ignores case, and a null provider name yields false through the
            // null-conditional and the ?? false fallback.
            _isSameAsGiftCardProvider = integrationSettingsFactory.GetGiftProviderName(_clientInterface.Settings)?.Equals("heartland", StringComparison.InvariantCultureIgnoreCase) ?? false;
            _helper = new HeartlandHelper(_heartlandSettings);
            _connectionProperties = CreateConnectionProperties();
        }

        /// <summary>
        /// Applies a chosen reward as a loyalty-award discount tagged with the redeeming account
        /// number. DebitAccountForRewards later reads that account from the discount to know which
        /// card to debit.
        /// </summary>
        private void AddDiscountToOrder(Order order, IHeartlandLoyaltyDiscount selection, string accountNumber)
        {
            try
            {
                IdList appliesToItems = null;
                // Item-level discounts apply to the items currently selected in the owner window;
                // any other granularity passes an empty id list.
                if (LocationSettings.Discounts[selection.DiscountId].Granularity == DiscountGranularity.Item)
                    appliesToItems = new IdList(_ownerWindow.GetSelectedItems().Select(i => i.Id));
                _clientInterface.ApplyDiscount(order.Id, selection.DiscountId, 0, 0, appliesToItems ?? new IdList(),
                    string.Empty, Guid.Empty, -1, 0, 0, DiscountSource.LoyaltyAward, accountNumber);
            }
            catch (ClientException ex)
            {
                // Wrapping the client error as a LoyaltyException makes HandleException rethrow it
                // to the caller instead of only logging it.
                throw new LoyaltyException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns false after showing the client error to the user instead of throwing, so
        /// LookupCustomer can stop quietly when the assignment is rejected.
        /// </summary>
        protected bool AssignCustomerToOrder(long orderId, string accountNumber)
        {
            try
            {
                _clientInterface.AssignCustomer(orderId, accountNumber, CardHelper.MaskGiftCardNumber(accountNumber), CustomerIdentificationMethod.Query);
                return true;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Nothing is shown when the lookup returns null or reports neither a monetary nor a point
        /// balance.
        /// </summary>
        private void BalanceInquiry(IGiftCard card, Order order)
        {
            var result = PerformWaitAction(() => GetGiftCardBalance(card));
            if (result == null ||
                (!result.Balance.HasValue && !result.PointBalance.HasValue))
                return;
            ShowBalance(result.Balance, result.PointBalance);
        }

        private bool CanCloseOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Runs first when an order closes. Reward discounts whose amount has dropped to zero are
        /// undone: any point redemption already recorded for them is voided with the gateway, and
        /// then the discount is removed from the order.
        /// </summary>
        private void ClearUnusedDiscounts(Order order)
        {
            foreach (var discount in _helper.GetRelevantOrderDiscounts(order))
                if (discount.Amount == 0)
                    // Redemption will be voided
                {
                    var transactionIdAsString =
                        GetNameValuePairValue(order, HeartlandField.PointRedemptionTransactionId, discount.Id);
                    if (!string.IsNullOrEmpty(transactionIdAsString)) // Void point redemption
                    {
                        // The void runs before the discount is removed, so a failed void throws
                        // while the discount is still on the order and the redemption is still
                        // recorded.
                        var transactionId = int.Parse(transactionIdAsString);
                        try
                        {
                            VoidTransaction(transactionId);
                        }
                        catch (LoyaltyException ex)
                        {
                            throw CreateExceptionForPointRedemptionVoidError(ex, discount, transactionId);
                        }
                    }

                    // Remove discount
                    try
                    {
                        _clientInterface.RemoveDiscounts(order.Id, new IdList {discount.Id});
                    }
                    catch (ClientException ex)
                    {
                        throw new LoyaltyException(ex.Message, ex);
                    }
                }
        }

        /// <summary>
        /// First attempt: clear zero-amount rewards, debit each reward, then credit points on the
        /// subtotal for an assigned customer. Any HeartlandLoyaltyException other than the
        /// inactive-card code is rethrown.
        /// </summary>
        private void CloseOrder(Order order)
        {
            try
            {
                PerformWaitAction(() =>
                {
                    ClearUnusedDiscounts(order);
                    DebitAccountForRewards(order);
                    if (IsCustomerAssignedToOrder(order, false))
                    {
                        // Points are credited using the order subtotal as the purchase amount, and
                        // the resulting transaction id and balance are saved on the order.
                        var result = CreditAccount(order.CustomerAccountNumber, order.SubTotal);
                        OnPointsAwarded(order, result);
                    }
                });
                return;
            }
            catch (HeartlandLoyaltyException ex)
            {
                if (ex.ResponseCode != InactiveCardResponseCode)
                    throw;
            }

            // Recovery path for the inactive-card code: activate the customer's card, and report
            // any failure during activation as a card activation error.
            try
            {
                var card = CreateGiftCard(order.CustomerAccountNumber);
                ActivateCard(card, order);
            }
            catch (Exception ex)
            {
                throw new LoyaltyException(Resources.Heartland_CardActivationFailure, ex);
            }

            // The retry repeats the debit and credit steps. DebitAccountForRewards skips discounts
            // that already carry a redemption transaction id, so rewards debited before the
            // failure are not debited a second time.
            PerformWaitAction(() =>
                {
                    DebitAccountForRewards(order);
                    if (IsCustomerAssignedToOrder(order, false))
                    {
                        var result = CreditAccount(order.CustomerAccountNumber, order.SubTotal);
                        OnPointsAwarded(order, result);
                    }
                });
        }


        /// <summary>
        /// The second gateway address is optional and is added to the list only when it is
        /// configured.
        /// </summary>
        private HeartlandConnectionProperties CreateConnectionProperties()
        {
            var addresses = new List<string> {_heartlandSettings.Address1};
            if (!string.IsNullOrEmpty(_heartlandSettings.Address2))
                addresses.Add(_heartlandSettings.Address2);
            return new HeartlandConnectionProperties(_heartlandSettings.LicenseId, _heartlandSettings.SiteId,
                _heartlandSettings.DeviceId, _heartlandSettings.Username, _heartlandSettings.Password,
                _heartlandSettings.ECommerceLicenseId, _heartlandSettings.ECommerceSiteId,
                _heartlandSettings.ECommerceDeviceId, _heartlandSettings.ECommerceUsername,
                _heartlandSettings.ECommercePassword, addresses);
        }

        /// <summary>
        /// Builds a card from the account number alone, with no expiration date and no track data,
        /// for balance, activation and similar calls.
        /// </summary>
        protected IGiftCard CreateGiftCard(string accountNumber)
        {
            return new GiftCard(accountNumber, null, null, null);
        }

        protected override Exception CreateException(string message)
        {
            return new LoyaltyException(message);
        }

        /// <summary>
        /// The result-code variant produces a HeartlandLoyaltyException. CloseOrder reads its
        /// ResponseCode to detect the inactive-card case.
        /// </summary>
        protected override Exception CreateException(string message, int resultCode)
        {
            return new HeartlandLoyaltyException(resultCode, message);
        }

        /// <summary>
        /// Builds the message from the configured discount's name and the transaction id, and keeps
        /// the gateway error as the inner exception.
        /// </summary>
        protected LoyaltyException CreateExceptionForPointRedemptionVoidError(LoyaltyException innerException,
            OrderDiscount orderDiscount, int transactionId)
        {
            var discount = LocationSettings.Discounts[orderDiscount.DiscountId];
            return new LoyaltyException(string.Format(Resources.VoidHeartlandRedemptionTransactionError, discount.Name,
                transactionId.ToString()), innerException);
        }

        /// <summary>
        /// Debits points for each reward discount on the order, charging the account stored on the
        /// discount by the point value configured for that reward. A discount that already has a
        /// redemption transaction id is skipped, so repeated calls do not debit it again.
        /// </summary>
        private void DebitAccountForRewards(Order order)
        {
            var discounts = _helper.GetRelevantOrderDiscounts(order); // Discounts that should have external accounts
            PerformWaitAction(() =>
            {
                foreach (var orderDiscount in discounts)
                    if (GetNameValuePairValue(order, HeartlandField.PointRedemptionTransactionId, orderDiscount.Id) ==
                        null) // Ignore already debited discounts
                    {
                        var discount = _helper.GetLoyaltyDiscountByDiscountId(orderDiscount.DiscountId);
                        var result = DebitAccount(orderDiscount.ExternalLoyaltyAccount, discount.PointValue);
                        OnPointsRedeemed(order, orderDiscount, result);
                    }
            });
        }

        private string GetFieldName(HeartlandField field, int? orderItemId = null)
        {
            return HeartlandHelper.GetFieldName(field, orderItemId);
        }

        /// <summary>
        /// Shows a multi-select chooser of every configured reward, ordered by point cost. Rewards
        /// that cost more than the balance are disabled. An empty array means either no rewards are
        /// configured or the chooser was canceled.
        /// </summary>
        private IHeartlandLoyaltyDiscount[] GetLoyaltyDiscountSelections(decimal pointBalance)
        {
            if (_helper.LoyaltyDiscounts.Count == 0)
            {
                PosClientMessageBox.Show(Resources.NoRewardsConfigured);
                return new IHeartlandLoyaltyDiscount[0];
            }

            var buttons = new List<ButtonChoice>();
            foreach (var discount in _helper.LoyaltyDiscounts.OrderBy(i => i.PointValue))
            {
                var baseDiscount = LocationSettings.Discounts[discount.DiscountId];
                var button = new ButtonChoice($"{baseDiscount.Name}\n({discount.PointValue} points)", discount);
                if (discount.PointValue > pointBalance)
                    button.IsEnabled = false;
                buttons.Add(button);
            }

            // The title shows the balance only if at least one reward is affordable; otherwise it
            // reads as no eligible rewards.
            var buttonChooser = new ButtonChooserDlg(
                    buttons.Any(i => ((IHeartlandLoyaltyDiscount) i.Tag).PointValue <= pointBalance)
                        ? string.Format(Resources.DiscountSelectionWindowTitle, pointBalance.ToString("0"))
                        : Resources.NoEligibleRewardsAvailable, ButtonChooser.ButtonDialogStyle.OkCancel, buttons)
                {
                    AllowMultipleSelection = true,
                    AreSelectionsValidDelegate =
                        selections =>
                        {
                            // Validates the combined cost of the selection. For example, with 300
                            // points, choosing rewards worth 100 and 250 sums to 350, which shows
                            // the insufficient-balance message and keeps the dialog open.
                            if (selections.Sum(i => ((IHeartlandLoyaltyDiscount) i.Tag).PointValue) <= pointBalance)
                                return true;
                            PosClientMessageBox.Show(Resources.InsufficientPointBalance);
                            return false;
                        },
                    SelectionRequired = true
                }
                ;
            if (!buttonChooser.Show())
                return new IHeartlandLoyaltyDiscount[0];
            return buttonChooser.SelectedItems.Cast<IHeartlandLoyaltyDiscount>().ToArray();
        }

        protected string GetNameValuePairValue(Order order, HeartlandField field, int? id = null)
        {
            return HeartlandHelper.GetNameValuePairValue(order, field, id);
        }

        /// <summary>
        /// Any exception goes to HandleException: loyalty and not-supported errors propagate, and
        /// other errors are logged and give an empty label.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            try
            {
                return string.Concat(Resources.CardNumber, ": ", order.CustomerMaskedAccountNumber);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Sums the configured point cost of every reward discount on the order that belongs to the
        /// given account. It counts rewards whether or not they have been debited yet.
        /// </summary>
        private decimal GetPointBalanceOnOrder(Order order, string accountNumber)
        {
            return _helper.GetRelevantOrderDiscounts(order)
                .Where(i => i.ExternalLoyaltyAccount == accountNumber)
                .Sum(i => _helper.GetLoyaltyDiscountByDiscountId(i.DiscountId).PointValue);
        }

        /// <summary>
        /// Builds the receipt's loyalty block: the masked card number, points redeemed and the
        /// stored point balance. It is framed by asterisk lines and a title only when at least one
        /// line was produced, so orders without loyalty data get an empty print job.
        /// </summary>
        private PrintJob GetReceiptSummary(Order order)
        {
            var printJob = new PrintJob();
            var redemptionTotals = _helper.GetPointRedemptionTotalsOnOrder(order);
            var customerIsAssigned = IsCustomerAssignedToOrder(order, false);
            if (customerIsAssigned)
                printJob.AddLine(string.Format(Resources.Receipt_CardNumber,
                    CardHelper.MaskGiftCardNumber(order.CustomerAccountNumber)));
            if (redemptionTotals.Count > 0)
            {
                // A single redemption total on the customer's own card is printed on one line.
                // Otherwise a heading is printed, followed by one masked card number and its total
                // per account.
                if (redemptionTotals.Count == 1 && redemptionTotals[0].AccountNumber == order.CustomerAccountNumber)
                    printJob.AddLine(
                        $"{Resources.Receipt_PointsRedeemed}: {redemptionTotals[0].Points.ToString()}");
                else
                {
                    printJob.AddLine(Resources.Receipt_PointsRedeemed);
                    foreach (var item in redemptionTotals)
                        printJob.AddLine(
                            $"{string.Format(Resources.Receipt_CardNumber, CardHelper.MaskGiftCardNumber(item.AccountNumber))}   {item.Points.ToString()}");
                }
            }

            if (customerIsAssigned)
            {
                // -999 is passed as the default for the stored balance, and the balance line is
                // printed only when a different value comes back.
                var pointBalance = HeartlandHelper.GetNameValuePairValue(order, HeartlandField.PointsBalanceAmount, null, -999m);
                if (pointBalance != -999m)
                    printJob.AddLine(string.Format(Resources.Receipt_PointBalance, pointBalance.ToString("0")));
            }

            if (printJob.Items.Count > 0)
            {
                printJob.Items.InsertRange(0, new PrintJob.PrintJobItemBase[]
                {
                    new PrintJob.LineFeed(), new PrintJob.FilledLine('*'), new PrintJob.CenteredLine("Loyalty Summary"),
                    new PrintJob.LineFeed()
                });
                printJob.Items.AddRange(new PrintJob.PrintJobItemBase[] {new PrintJob.LineFeed(), new PrintJob.FilledLine('*')});
            }

            return printJob;
        }

        /// <summary>
        /// An order counts as having a customer when its account number is non-empty. The flag only
        /// controls whether the already-assigned message is shown.
        /// </summary>
        protected bool IsCustomerAssignedToOrder(Order order, bool showErrorIfCustomerIsAssigned)
        {
            if (!string.IsNullOrEmpty(order.CustomerAccountNumber))
            {
                if (showErrorIfCustomerIsAssigned)
                    PosClientMessageBox.Show(UserMessages.CustomerAlreadyAssigned);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Central error policy for the interface members. Loyalty exceptions are logged and
        /// rethrown, and not-supported exceptions are wrapped as loyalty exceptions, logged and
        /// thrown. Every other exception is only logged, so the caller carries on with its fallback
        /// return value.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }

            if (exception is NotSupportedException)
            {
                var loyaltyException = new LoyaltyException(exception.Message, exception);
                LogError(loyaltyException);
                throw loyaltyException;
            }

            LogError(exception);
        }

        private void LogError(Exception exception, [System.Runtime.CompilerServices.CallerMemberName] string callingMethod = "")
        {
            // Logging is skipped when no logger was supplied.
            if (Logger is null)
                return;
            Logger.LogError(exception, "Heartland loyalty error in " + callingMethod);
        }

        /// <summary>
        /// Manual lookup entry point. It refuses an order that already has a customer (after
        /// telling the user) and treats a canceled or empty prompt as no lookup.
        /// </summary>
        private bool LookupCustomer(Order order)
        {
            if (IsCustomerAssignedToOrder(order, true)) return false;
            var accountInfo = PromptForAccountInfo();
            if (accountInfo == null) return false;
            return LookupCustomer(order, accountInfo.AccountNumber);
        }

        private LoyaltyAccountInfo PromptForAccountInfo()
        {
            var window = new HeartlandAccountLookupWindow {Owner = OwnerWindow};
            window.ShowDialog();
            // A canceled window and blank lookup text are both treated as no input.
            if (window.ViewModel.WasCanceled || string.IsNullOrEmpty(window.ViewModel.LookupText))
                return null;
            return LoyaltyAccountInfo.FromAccountNumber(window.ViewModel.LookupText);
        }

        /// <summary>
        /// Fetches the balance before assigning the customer, so a lookup that throws leaves the
        /// order unassigned. It then stores the point balance, with a missing value stored as 0,
        /// and can optionally show the balance and open reward selection.
        /// </summary>
        private bool LookupCustomer(Order order, string accountNumber)
        {
            if (IsCustomerAssignedToOrder(order, true)) return false;
            var card = CreateGiftCard(accountNumber);
            var result = PerformWaitAction(() => GetGiftCardBalance(card));
            if (!AssignCustomerToOrder(order.Id, accountNumber)) return false;
            var pointBalance = result.PointBalance ?? default;
            SetNameValuePairValue(order, HeartlandField.PointsBalanceAmount, pointBalance.ToString());
            if (_heartlandSettings.ShowAccountBalanceOnCustomerAssign)
                if (result.Balance.HasValue || result.PointBalance.HasValue)
                    ShowBalance(result.Balance, result.PointBalance);
            if (_heartlandSettings.ShowRewardsOnCustomerAssign)
                RedeemRewards(order, accountNumber, pointBalance);
            return true;
        }

        /// <summary>
        /// Records the accrual transaction id, which ReopenOrder later voids, along with the new
        /// balance and any notes or reward text returned.
        /// </summary>
        protected void OnPointsAwarded(Order order, ExecuteGiftCardRewardResult result)
        {
            SetNameValuePairValue(order, HeartlandField.PointAccrualTransactionId, result.GatewayTransactionId);
            if (result.PointsBalance.HasValue)
                SetNameValuePairValue(order, HeartlandField.PointsBalanceAmount,
                    result.PointsBalance.Value.ToString());
            if (!string.IsNullOrEmpty(result.Notes))
                SetNameValuePairValue(order, HeartlandField.Notes, result.Notes);
            if (!string.IsNullOrEmpty(result.Rewards))
                SetNameValuePairValue(order, HeartlandField.RewardsText, result.Rewards);
        }

        /// <summary>
        /// The redemption transaction id is stored under the discount's id. This marks the discount
        /// as debited for DebitAccountForRewards and makes it voidable by ClearUnusedDiscounts and
        /// VoidRewards.
        /// </summary>
        protected void OnPointsRedeemed(Order order, OrderDiscount orderDiscount, ExecuteGiftCardSaleResult result)
        {
            SetNameValuePairValue(order, HeartlandField.PointRedemptionTransactionId, result.GatewayTransactionId,
                orderDiscount.Id);
            // Update point balance
            if (orderDiscount.ExternalLoyaltyAccount == order.CustomerAccountNumber)
                if (result.Balance.HasValue)
                    SetNameValuePairValue(order, HeartlandField.PointsBalanceAmount, result.Balance.ToString());
        }

        /// <summary>
        /// Clears the accrual-related fields and the balance. Per-discount redemption ids are not
        /// removed, so those rewards stay marked as already debited.
        /// </summary>
        protected void OnReopenOrder(Order order)
        {
            // Remove data fields from the order and clear balance
            if (!IsCustomerAssignedToOrder(order, false) || order.AdditionalData.IsNullOrEmpty())
                return;
            RemoveNameValuePair(order, HeartlandField.PointAccrualTransactionId);
            RemoveNameValuePair(order, HeartlandField.Notes);
            RemoveNameValuePair(order, HeartlandField.PointsBalanceAmount);
            RemoveNameValuePair(order, HeartlandField.RewardsText);
        }

        protected void PerformWaitAction(Action action)
        {
            WindowController.PerformWaitAction(Resources.ContactingHeartland, action);
        }

        /// <summary>
        /// The wait action accepts only an Action, so the function's result is captured in a local
        /// through the closure and then returned.
        /// </summary>
        protected T PerformWaitAction<T>(Func<T> func)
        {
            var result = default(T);
            WindowController.PerformWaitAction(Resources.ContactingHeartland, () => result = func());
            return result;
        }

        /// <summary>
        /// Opens reward selection for an account. The balance used is the one passed in, otherwise
        /// the value stored on the order for the assigned customer, otherwise a gateway query where
        /// a missing value counts as 0.
        /// </summary>
        private void RedeemRewards(Order order, string accountNumber, decimal? accountBalance)
        {
            if (_helper.LoyaltyDiscounts.Count == 0)
            {
                PosClientMessageBox.Show(Resources.NoEligibleRewardsAvailable);
                return;
            }

            var pointBalanceOnOrder = GetPointBalanceOnOrder(order, accountNumber); // Points to recover
            var card = CreateGiftCard(accountNumber);
            if (accountBalance == null)
            {
                if (accountNumber == order.CustomerAccountNumber) // Prefer already-retrieved value
                    if (decimal.TryParse(GetNameValuePairValue(order, HeartlandField.PointsBalanceAmount),
                        out var balance))
                        accountBalance = balance;
                if (accountBalance == null)
                    accountBalance = PerformWaitAction(() => GetGiftCardBalance(card)).PointBalance ??
                                     0; // Retrieve balance from server
            }

            // Points already committed to rewards on this order are subtracted first. For example,
            // a balance of 500 with 200 on the order leaves 300; if the cheapest reward costs 250
            // the chooser opens with 300 available, and if it costs 350 the no-eligible-rewards
            // message is shown.
            var accountBalanceMinusOrder = accountBalance.Value -
                                           pointBalanceOnOrder; // Remaining points after applying order
            var lowestPointValue = _helper.LoyaltyDiscounts.Min(i => i.PointValue);
            if (accountBalanceMinusOrder < lowestPointValue)
            {
                PosClientMessageBox.Show(Resources.NoEligibleRewardsAvailable);
                return;
            }

            var selections = GetLoyaltyDiscountSelections(accountBalanceMinusOrder);
            if (selections.Length == 0) return; // Canceled
            foreach (var item in selections)
                AddDiscountToOrder(order, item, accountNumber);
        }

        public void RemoveCustomerFromOrder(Order order)
        {
            // Do nothing
        }

        /// <summary>
        /// Removes only entries named for the field without a discount id; entries keyed by a
        /// discount id are left alone.
        /// </summary>
        private void RemoveNameValuePair(Order order, HeartlandField field)
        {
            if (order.AdditionalData.IsNullOrEmpty()) return;
            var name = GetFieldName(field);
            order.AdditionalData.RemoveAll(i => i.Name == name);
        }

        public bool ModifyOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Treats the raw account data as an account number and routes it through the interface
        /// lookup. That lookup catches its own exceptions, so this returns true unless
        /// HandleException rethrows.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            try
            {
                ((IExternalLoyaltyProvider) this).LookupCustomer(order, LoyaltyAccountInfo.FromAccountNumber(accountData), true);
                return true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// Undoes point accrual when a closed order is reopened. If no accrual transaction was
        /// recorded, nothing is voided and the stored fields are left as they are.
        /// </summary>
        private void ReopenOrder(Order order)
        {
            if (!IsCustomerAssignedToOrder(order, false)) return; // No loyalty to recover
            var accrualTransactionIdAsString = GetNameValuePairValue(order, HeartlandField.PointAccrualTransactionId);
            // Void account accrual
            if (string.IsNullOrEmpty(accrualTransactionIdAsString)) return;
            var transactionId = int.Parse(accrualTransactionIdAsString);
            PerformWaitAction(() => VoidTransaction(transactionId));
            OnReopenOrder(order);
        }

        /// <summary>
        /// The field name is built from the field and the optional discount id, so per-discount
        /// values stay separate from order-level values.
        /// </summary>
        private void SetNameValuePairValue(Order order, HeartlandField field, string value, int? id = null)
        {
            order.SetAdditionalDataValue(HeartlandHelper.GetFieldName(field, id), value);
        }

        /// <summary>
        /// Missing values appear as zero. The monetary balance uses currency format, and points use
        /// whole-number grouping.
        /// </summary>
        private void ShowBalance(decimal? balance, decimal? pointBalance)
        {
            PosClientMessageBox.Show(Resources.HeartlandBalance + " " + balance.GetValueOrDefault().ToString("C") +
                                     Environment.NewLine + Resources.HeartlandPointBalance + " " +
                                     pointBalance.GetValueOrDefault().ToString("N0"));
        }

        /// <summary>
        /// Voids the point redemptions of the requested discounts, skipping discounts never
        /// debited. The first failed void stops the loop with an error naming the discount and the
        /// transaction, and any remaining voids are not attempted.
        /// </summary>
        private void VoidRewards(Order order, HashSet<int> orderDiscountIds)
        {
            var discountsToVoid = _helper.GetRelevantOrderDiscounts(order) // Relevant discounts
                .Where(orderDiscount => orderDiscountIds.Contains(orderDiscount.Id)).Select(i => new
                {
                    OrderDiscount = i,
                    TransactionIdAsString =
                        GetNameValuePairValue(order, HeartlandField.PointRedemptionTransactionId, i.Id)
                })
                .Where(i => !string.IsNullOrEmpty(i.TransactionIdAsString))
                .ToArray();
            // The wait indicator is skipped entirely when there is nothing to void.
            if (discountsToVoid.Length == 0) return;
            PerformWaitAction(() =>
            {
                foreach (var item in discountsToVoid)
                {
                    var transactionId = int.Parse(item.TransactionIdAsString);
                    try
                    {
                        VoidTransaction(transactionId);
                    }
                    catch (LoyaltyException ex)
                    {
                        throw CreateExceptionForPointRedemptionVoidError(ex, item.OrderDiscount, transactionId);
                    }
                }
            });
        }

        ExternalLoyaltyProviderOptions IExternalLoyaltyProvider.Options => ExternalLoyaltyProviderOptions.None;

        void IExternalLoyaltyProvider.ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            try
            {
                // Activation needs card data, so the account info is validated as card data before
                // the card is passed to the subclass.
                LoyaltyProviderHelper.ValidateCardDataAccountInfo(accountInfo);
                ActivateCard(accountInfo.CardData, order);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Validates that the account info carries card data before running the inquiry on that
        /// card.
        /// </summary>
        private void BalanceInquiry(LoyaltyAccountInfo accountInfo, Order order)
        {
            LoyaltyProviderHelper.ValidateCardDataAccountInfo(accountInfo);
            BalanceInquiry(accountInfo.CardData, order);
        }

        bool IExternalLoyaltyProvider.CanCloseOrder(Order order)
        {
            try
            {
                return CanCloseOrder(order);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
        }

        void IExternalLoyaltyProvider.CloseOrder(Order order)
        {
            try
            {
                CloseOrder(order);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        PrintJob IExternalLoyaltyProvider.GetReceiptSummary(Order order)
        {
            try
            {
                // When a non-loyalty error is only logged, execution falls through to an empty
                // print job.
                Guard.ArgumentNotNull(order, nameof(order));
                return GetReceiptSummary(order);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

            return new PrintJob();
        }

        bool IExternalLoyaltyProvider.LookupCustomer(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                return LookupCustomer(order);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// Validates that the account info carries an account number, then runs the same lookup as
        /// the card-data path.
        /// </summary>
        bool IExternalLoyaltyProvider.LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                LoyaltyProviderHelper.ValidateAccountNumberAccountInfo(accountInfo);
                return LookupCustomer(order, accountInfo.AccountNumber);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return false;
            }
        }

        void IExternalLoyaltyProvider.ReopenOrder(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                ReopenOrder(order);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExternalLoyaltyProvider.VoidActivateCard(IGiftCard card, Order order)
        {
            try
            {
                Guard.ArgumentNotNull(card, nameof(card));
                Guard.ArgumentNotNull(order, nameof(order));
                // Voiding an activation deactivates the card; the order is checked for null but is
                // not passed on.
                DeactivateCard(card);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExternalLoyaltyProvider.VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                Guard.ArgumentNotNull(orderDiscountIds, nameof(orderDiscountIds));
                VoidRewards(order, new HashSet<int>(orderDiscountIds));
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Prompts for a card in a gift card window with amounts hidden, prefilled with the order's
        /// customer account when there is one. It returns false when the dialog is not confirmed.
        /// </summary>
        bool IGiftCardLoyalty.CheckGiftCardBalance(Order order, IGiftCardService giftCardService,
            IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper,
            IPaymentDeviceService paymentDeviceService)
        {
            try
            {
                GiftCard card = null;
                var window = new GiftCardWindow(giftCardService, orderingFunctionHelper, orderingValidationHelper,
                        paymentDeviceService, true) {PaymentTypeTextOverride = Pos.Loyalty.Core.Properties.Resources.LoyaltyCard};
                window.ShowCardData();
                window.HideAllAmounts();
                if (order != null && !string.IsNullOrEmpty(order.CustomerAccountNumber))
                    window.CardNumber = order.CustomerAccountNumber;
                var result = window.ShowDialog();
                if (result.GetValueOrDefault())
                    card = new GiftCard(window.CardNumber, window.ExpirationDate, window.Track1Data,
                        window.Track2Data);
                if (card == null) return false;
                BalanceInquiry(LoyaltyAccountInfo.FromCardData(card), order);
                return true;
            }
            catch (Exception ex) when (ex is LoyaltyAccountNotActiveException || ex is LoyaltyException)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        void IGiftCardLoyalty.ReplaceCard(IGiftCard oldCard, IGiftCard newCard, Order order)
        {
            try
            {
                Guard.ArgumentNotNull(oldCard, nameof(oldCard));
                Guard.ArgumentNotNull(newCard, nameof(newCard));
                Guard.ArgumentNotNull(order, nameof(order));
                ReplaceCard(oldCard, newCard);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IRewardsRedeemableLoyalty.RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                LoyaltyProviderHelper.ValidateAccountNumberAccountInfo(accountInfo);
                // Passing a null balance makes RedeemRewards use the stored or server-side point
                // balance.
                RedeemRewards(order, accountInfo.AccountNumber, null);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }
}
