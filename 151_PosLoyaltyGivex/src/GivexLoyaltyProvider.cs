/*
 * Connects the point-of-sale ordering flow to a remote loyalty service through a JSON-RPC proxy.
 * It assigns customer accounts to orders, offers loyalty discounts, and posts debits, credits and
 * point accruals when orders close, refund or reopen. The constructor reads settings once and
 * builds the proxy and a discount-id lookup, which the discount prompts and the point totals
 * share. Each remote call runs inside a wait dialog, and its response is checked for null and for
 * a non-success result code. Each successful posting is recorded on the order through
 * GivexTransaction, so ReopenOrder can reverse it and GetReceiptSummary can print it. Redemption
 * follows either cashback or points, chosen by the RedemptionType setting.
 */
using Syrator.Credit;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Hardware;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Loyalty.Givex.Properties;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Pos.Windows.Common;
using Pos.Windows;
using Pos.Windows.Exceptions;
using Pos.Windows.Controls;
using System.Windows;
using Settings = Pos.Settings;
using Pos.Loyalty.Givex.Request;
using Pos.Loyalty.Givex.Response;
using static Pos.Loyalty.Givex.Validations;
using DialogButtons = Pos.Windows.PosClientMessageBox.MessageButtons;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// Of its gift-card members, only CheckGiftCardBalance calls the service: ReplaceCard shows a
    /// not-supported message and VoidActivateCard does nothing.
    /// </summary>
    public class GivexLoyaltyProvider : IExternalLoyaltyProvider, IGiftCardLoyalty, IRewardsRedeemableLoyalty
    {

        private const string PromoCode = "0";               // Givex does not support transactions with no promo code so we must default it
        /// <summary>
        /// Holds the same value as PromoCode, but only the refund reduction and refund reissue
        /// requests in CanCloseOrder use it, so the refund value can be changed on its own.
        /// </summary>
        private const string RefundPromoCode = PromoCode;

        #region Data
        /// <summary>
        /// True when the configured gift provider name matches "givex" ignoring case;
        /// BalanceInquiry then shows the monetary balance alongside the points balance.
        /// </summary>
        private readonly bool _isSameAsGiftCardProvider;
        /// <summary>
        /// Supplies the item and discount catalogs, the settings and customer assignment used
        /// throughout the class.
        /// </summary>
        private readonly ClientInterface _clientInterface;
        private readonly IGivexLoyaltyProxy _givexProxy;
        private readonly ILogger _logger;
        /// <summary>
        /// Built from the configured loyalty discounts keyed by DiscountId; ToDictionary throws on
        /// a repeated DiscountId, so each discount must be configured once. It decides which order
        /// discounts count as loyalty rewards and supplies their point values.
        /// </summary>
        private readonly IDictionary<int, GivexLoyaltyDiscount> _loyaltyDiscountsByDiscountId;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly PosMainWindow _ownerWindow;
        private readonly GivexSettings _givexSettings;

        #endregion

        public bool CanCancelGetCustomerInformation { get { return false; } }

        public bool IsSameAsGiftCardProvider { get { return _isSameAsGiftCardProvider; } }

        public bool ModifyRedemptionsWhenOrderModified { get { return false; } }

        /// <summary>
        /// Declares gift-card handling to the host.
        /// </summary>
        public ExternalLoyaltyProviderOptions Options { get { return ExternalLoyaltyProviderOptions.HandlesGiftCardTransactions; } }

        public bool SupportsEnterLoyaltyCodeCommand { get { return false; } }
        #region Constructor

        /// <summary>
        /// Required arguments are checked before use; _clientInterface must be set before the
        /// gift-provider check and the settings lookup, because both read from it.
        /// </summary>
        public GivexLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            Guard.ArgumentNotNull(loyaltyConstructorArguments, nameof(loyaltyConstructorArguments));
            Guard.ArgumentNotNull(loyaltyConstructorArguments.LoggerFactory, nameof(loyaltyConstructorArguments.LoggerFactory));
            Guard.ArgumentNotNull(loyaltyConstructorArguments.ClientInterface, nameof(loyaltyConstructorArguments.ClientInterface));
            _logger = loyaltyConstructorArguments.LoggerFactory.CreateLogger<GivexLoyaltyProvider>();

            _clientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;
            _orderingFunctionHelper = Guard.ArgumentNotNull(loyaltyConstructorArguments.OrderingFunctionHelper, nameof(loyaltyConstructorArguments.OrderingFunctionHelper));
            _ownerWindow = Guard.ArgumentNotNull(loyaltyConstructorArguments.OwnerWindow, nameof(loyaltyConstructorArguments.OwnerWindow));
            IIntegrationSettingsFactory integrationSettingsFactory = Guard.ArgumentNotNull(loyaltyConstructorArguments.IntegrationSettingsFactory, nameof(loyaltyConstructorArguments.IntegrationSettingsFactory));

            // The null-conditional call and the "== true" comparison turn a missing provider name
            // into false rather than throwing.
            _isSameAsGiftCardProvider = integrationSettingsFactory.GetGiftProviderName(_clientInterface.Settings)?.Equals("givex", StringComparison.InvariantCultureIgnoreCase) == true;
            _givexSettings = integrationSettingsFactory.GetLoyaltySettings<GivexSettings>(_clientInterface);

            var connectionProperties = new GivexLoyaltyProviderConnectionProperties(_givexSettings);
            // The proxy targets the URIs derived from the loyalty settings and gets its own typed
            // logger.
            _givexProxy = new GivexLoyaltyJsonRpcProxy(loyaltyConstructorArguments.LoggerFactory.CreateLogger<GivexLoyaltyJsonRpcProxy>(), connectionProperties.Uris);
            _loyaltyDiscountsByDiscountId = _givexSettings.LoyaltyDiscounts.ToDictionary(x => x.DiscountId);
        }

        #endregion

        #region Methods
        #region Behavior
        /// <summary>
        /// Registers the card number as a new member. A null response or a non-success result code
        /// becomes a LoyaltyException, which HandleException logs and rethrows to the caller.
        /// </summary>
        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            try
            {
                var accountNumber = accountInfo.CardData.Number;
                MemberRegistrationResponse response = null;
                // The request runs inside the wait action; the response is captured by the closure
                // and checked only after the action returns.
                WindowController.PerformWaitAction(Properties.Resources.CreatingLoyaltyAccount, () =>
                {
                    response = _givexProxy.MemberRegistration(new MemberRegistrationRequest(_givexSettings.Username, _givexSettings.Password, accountNumber));
                });
                if (response == null)
                {
                    throw new LoyaltyException(Properties.Resources.FailureCreatingLoyaltyAccount);
                }
                if (response.ResultCode != ResultCode.Success)
                {
                    throw new LoyaltyException(response.ErrorMessage);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Opens the lookup window (empty when accountInfo is null), validates the card and fetches
        /// both balances. Points are always shown, and the monetary balance is added only when this
        /// provider is also the gift provider. Cancelling or entering an invalid card returns
        /// without a balance popup, and balance failures escape as LoyaltyException to
        /// CheckGiftCardBalance.
        /// </summary>
        private void BalanceInquiry(LoyaltyAccountInfo accountInfo, Order order)
        {
            decimal pointsBalance;
            decimal monetaryBalance;
            if (PromptForAccountNumberAndRequestBalance(accountInfo, out var accountNumber, out pointsBalance, out monetaryBalance))
            {
                if (IsSameAsGiftCardProvider)
                {
                    PosClientMessageBox.Show(String.Format(Properties.Resources.PointsAndMonetaryBalance, pointsBalance, monetaryBalance), (int)DialogButtons.OK);
                }
                else
                {
                    PosClientMessageBox.Show(String.Format(Properties.Resources.PointsBalance, pointsBalance), (int)DialogButtons.OK);
                }
            }
        }

        /// <summary>
        /// Does work only for refund orders with an assigned account. First it reverses accrued
        /// points with a PointsReduction of the negated subtotal. Then it gives back what the
        /// refund's loyalty discounts redeemed: merchandise credit in cashback mode, reissued
        /// points in point mode. Any failed response shows a message and returns false to block
        /// closing. An exception returns false only when HandleException logs it without
        /// rethrowing; loyalty and not-supported errors reach the caller.
        /// </summary>
        public bool CanCloseOrder(Order order)
        {
            try
            {
                if (!order.Refund)
                {
                    return true;
                }

                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    return true;
                }               

                // Counts quantity over entries that are not deleted and whose ItemId exists in the
                // item catalog. Unlike CloseOrder's accrual loop, voided and held entries are not
                // filtered here.
                int totalQuantity = 0;
                PointsReductionResponse response = null;

                // A zero subtotal skips the reduction step entirely and goes straight to giving
                // back redeemed value.
                if (order.SubTotal != decimal.Zero)
                {
                    WindowController.PerformWaitAction(Properties.Resources.CreditingLoyaltyAccount, () =>
                    {
                        
                        foreach (var orderItem in order.Entries.Items.Where(x => !x.Deleted))
                        {
                            Item item;
                            if (_clientInterface.Items.TryGetValue(orderItem.ItemId, out item))
                            {
                                totalQuantity += orderItem.Quantity;
                            }
                        }
                        // When no entry matched the catalog, the action returns without calling
                        // the service. The response stays null, so the check below shows the
                        // failure message and returns false.
                        if (totalQuantity == 0)
                        {
                            return;
                        }
                        // Sends the negated subtotal, so a SubTotal of 12.50 is sent as -12.50,
                        // together with the counted quantity.
                        response = _givexProxy.PointsReduction(new PointsReductionRequest(_givexSettings.Username, _givexSettings.Password, order.CustomerAccountNumber,
                             -order.SubTotal, totalQuantity, RefundPromoCode, null));

                    });

                    if (response == null)
                    {
                        PosClientMessageBox.Show(Properties.Resources.FailureCredidingLoyaltyAccount, (int)DialogButtons.OK);
                        return false;
                    }
                    if (response.ResultCode != ResultCode.Success)
                    {
                        PosClientMessageBox.Show(response.ErrorMessage, (int)DialogButtons.OK);
                        return false;
                    }

                    // Recording the reduction lets ReopenOrder cancel it with the same reference,
                    // amount and units.
                    GivexTransaction.SaveReductionTransactionToOrder(order, -order.SubTotal, totalQuantity, response.PointsRemoved, response.PointsBalance, response.TransactionReference);
                }

                switch (_givexSettings.RedemptionType)
                {
                    case GivexRedemptionType.CashbackRedemption:
                        // This is the summed Amount of this account's loyalty discounts on the
                        // order. GetOrderGivexDiscounts keeps only positive amounts, so the sum is
                        // zero or more, and a zero sum makes no call.
                        decimal merchandiseCreditAmount = TotalMonetaryAmountToAffectAccountBalance(order);
                        if (merchandiseCreditAmount > decimal.Zero)
                        {
                            MerchandiseCreditResponse merchandiseCreditResponse = MerchandiseCredit(order.CustomerAccountNumber, merchandiseCreditAmount);
                            if (merchandiseCreditResponse == null)
                            {
                                PosClientMessageBox.Show(Properties.Resources.FailureCredidingLoyaltyAccount, (int)DialogButtons.OK);
                                return false;
                            }
                            if (merchandiseCreditResponse.ResultCode != ResultCode.Success)
                            {
                                PosClientMessageBox.Show(merchandiseCreditResponse.ErrorMessage, (int)DialogButtons.OK);
                                return false;
                            }

                            GivexTransaction.SaveMerchandiseCreditTransactionToOrder(order, merchandiseCreditAmount, merchandiseCreditResponse.CertificateBalance, merchandiseCreditResponse.TransactionReference);
                        }
                        break;
                    case GivexRedemptionType.PointRedemption:
                        // This is the summed configured PointValue of this account's loyalty
                        // discounts; for example, rewards worth 100 and 250 points reissue 350.
                        // The IssuePoints call sends zero amount, zero quantity and an empty SKU
                        // list, so only the explicit points are credited.
                        decimal pointsToReissue = TotalPointsAffectAccountBalance(order);
                        if (pointsToReissue > decimal.Zero)
                        {
                            IssuePointsResponse responseAccruePoints = null;
                            WindowController.PerformWaitAction(Properties.Resources.CreditingLoyaltyAccount, () => responseAccruePoints = _givexProxy.IssuePoints(new IssuePointsRequest(_givexSettings.Username,
                            _givexSettings.Password, order.CustomerAccountNumber, decimal.Zero, decimal.Zero, RefundPromoCode, new List<SkuDefinition>(), pointsToReissue)));
                            if (responseAccruePoints == null)
                            {
                                PosClientMessageBox.Show(Properties.Resources.FailureCredidingLoyaltyAccount, (int)DialogButtons.OK);
                                return false;
                            }
                            if (responseAccruePoints.ResultCode != ResultCode.Success)
                            {
                                PosClientMessageBox.Show(responseAccruePoints.ErrorMessage, (int)DialogButtons.OK);
                                return false;
                            }

                            GivexTransaction.SaveAccrualByPointsTransactionToOrder(order, pointsToReissue, responseAccruePoints.PointsBalance, responseAccruePoints.CertificateBalance, responseAccruePoints.TransactionReference);
                        }
                        break;
                    default:
                        // HandleException wraps this in a LoyaltyException and rethrows it.
                        throw new NotSupportedException(String.Format("Redemption method {0} is not supported", _givexSettings.RedemptionType));
                }

            }
            catch (Exception exception)
            {
                HandleException(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For an order with an account, first debits what its loyalty discounts redeemed, then
        /// accrues points on the subtotal. Each step records its own transaction on the order. If
        /// the redemption succeeds but the accrual fails, the redemption record stays on the order,
        /// and the LoyaltyException still reaches the caller.
        /// </summary>
        public void CloseOrder(Order order)
        {
            try
            {
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    return;
                }

                switch (_givexSettings.RedemptionType)
                {
                    case GivexRedemptionType.CashbackRedemption:
                        {
                            decimal monetaryAmountToRedeem = TotalMonetaryAmountToAffectAccountBalance(order);
                            // GetOrderGivexDiscounts keeps only positive discount amounts, so this
                            // sum is zero or positive.
                            if (monetaryAmountToRedeem != decimal.Zero)
                            {
                                CashBackRedemptionResponse redeemResponse = null;

                                WindowController.PerformWaitAction(Properties.Resources.DebitingLoyaltyAccount, () =>
                                {
                                    redeemResponse = _givexProxy.CashBackRedemption(new CashBackRedemptionRequest(_givexSettings.Username, _givexSettings.Password, order.CustomerAccountNumber, monetaryAmountToRedeem));
                                });

                                if (redeemResponse == null)
                                {
                                    throw new LoyaltyException(Properties.Resources.FailureDebitingLoyaltyAccount);
                                }
                                if (redeemResponse.ResultCode != ResultCode.Success)
                                {
                                    throw new LoyaltyException(redeemResponse.ErrorMessage);
                                }

                                GivexTransaction.SaveCashBackRedemptionTransactionToOrder(order, monetaryAmountToRedeem, redeemResponse.TransactionReference);
                            }
                            break;
                        }
                    case GivexRedemptionType.PointRedemption:
                        {
                            decimal pointsToRedeem = TotalPointsAffectAccountBalance(order);
                            if (pointsToRedeem != decimal.Zero)
                            {
                                RedeemRewardsResponse redeemResponse = null;

                                WindowController.PerformWaitAction(Properties.Resources.DebitingLoyaltyAccount, () =>
                                {
                                    // Only the account and point count are supplied; the three
                                    // remaining request arguments are passed as null.
                                    redeemResponse = _givexProxy.RedeemRewards(new RedeemRewardsRequest(_givexSettings.Username, _givexSettings.Password,
                                    order.CustomerAccountNumber, pointsToRedeem, null, null, null));
                                });

                                if (redeemResponse == null)
                                {
                                    throw new LoyaltyException(Properties.Resources.FailureDebitingLoyaltyAccount);
                                }
                                if (redeemResponse.ResultCode != ResultCode.Success)
                                {
                                    throw new LoyaltyException(redeemResponse.ErrorMessage);
                                }

                                GivexTransaction.SavePointRedemptionTransactionToOrder(order, pointsToRedeem, redeemResponse.TransactionReference);
                            }
                            break;
                        }
                    default:
                        throw new NotSupportedException(String.Format("{0} is not supported", _givexSettings.RedemptionType));
                }

                // Accrual runs after any redemption on every close with an account, even when no
                // entry matches the catalog; totalQuantity is then zero and no SKU lines are sent.
                IssuePointsResponse response = null;
                decimal totalQuantity = decimal.Zero;
                
                WindowController.PerformWaitAction(Properties.Resources.CreditingLoyaltyAccount, () =>
                {
                    List<SkuDefinition> issuePointsRequestLineItems = new List<SkuDefinition>();

                    // Skips deleted, voided and held entries. Catalog items add to the quantity,
                    // and only those with a non-blank PLU also become SKU lines. For example,
                    // entries of quantity 2 with a PLU and 1 without give totalQuantity 3 and a
                    // single SKU line of quantity 2.
                    foreach (var orderItem in order.Entries.Items.Where(x => !x.Deleted && !x.Voided && !x.Held))
                    {
                        Item item;
                        if (_clientInterface.Items.TryGetValue(orderItem.ItemId, out item))
                        {
                            totalQuantity += orderItem.Quantity;
                            if (!string.IsNullOrWhiteSpace(item.Plu))
                            {
                                issuePointsRequestLineItems.Add(new SkuDefinition()
                                {
                                    Amount = orderItem.Price,
                                    Sku = item.Plu,
                                    Quantity = orderItem.Quantity
                                });
                            }
                        }
                    }

                    // An empty SKU list is sent as null rather than as an empty array.
                    response = _givexProxy.IssuePoints(new IssuePointsRequest(_givexSettings.Username, _givexSettings.Password, order.CustomerAccountNumber,
                        order.SubTotal, totalQuantity, PromoCode, issuePointsRequestLineItems.Count > 0 ? issuePointsRequestLineItems : null));
                });

                if (response == null)
                {
                    throw new LoyaltyException(Properties.Resources.FailureCredidingLoyaltyAccount);
                }
                if (response.ResultCode != ResultCode.Success)
                {
                    throw new LoyaltyException(response.ErrorMessage);
                }

                // GetReceiptSummary prints the accrued points and balance from this record, and
                // ReopenOrder cancels it by its reference.
                GivexTransaction.SaveAccrualByAmountTransactionToOrder(order, order.SubTotal, totalQuantity, response.PointsAdded, response.PointsBalance, response.CertificateBalance, response.TransactionReference);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// String concatenation tolerates a null masked number. If formatting throws anything other
        /// than a loyalty or not-supported error, the label falls back to an empty string.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            try
            {
                return Properties.Resources.CardNumber + ": " + order.CustomerMaskedAccountNumber;
            }
            catch (Exception exception)
            {
                HandleException(exception);
                return String.Empty;
            }
        }

        /// <summary>
        /// Selects the order discounts this provider manages: not deleted, sourced as loyalty
        /// awards, configured in settings, with a positive amount, oldest first. The ordering does
        /// not change the sums built on it.
        /// </summary>
        private IEnumerable<OrderDiscount> GetOrderGivexDiscounts(Order order)
        {
            return order.Discounts
                .Where(x => !x.Deleted && x.Source == DiscountSource.LoyaltyAward && _loyaltyDiscountsByDiscountId.ContainsKey(x.DiscountId) && x.Amount > 0)
                .OrderBy(x => x.CreatedTime);
        }

        /// <summary>
        /// Returns an empty job when no account is assigned. Otherwise it adds the masked card
        /// line, then one line for each recorded redemption and accrual. The balance line after the
        /// accrual follows the redemption mode, and any other mode adds none. When an error is only
        /// logged, the lines added so far are still returned.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            PrintJob job = new PrintJob();
            try
            {
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    return job;
                }

                job.AddLine(String.Format(Properties.Resources.ReceiptCardNumber, order.CustomerMaskedAccountNumber));

                GivexTransaction redemptionGivexTransaction = GivexTransaction.GetPointsRedemptionTransaction(order);
                if (redemptionGivexTransaction != null)
                {
                    job.AddLine(String.Format(Properties.Resources.PointsRedeemed, redemptionGivexTransaction.Points));
                }
                
                GivexTransaction cashBackRedemptionGivexTransaction = GivexTransaction.GetCashbackRedemptionTransaction(order);
                if (cashBackRedemptionGivexTransaction != null)
                {
                    job.AddLine(String.Format(Properties.Resources.AmountRedeemed, cashBackRedemptionGivexTransaction.Amount));
                }

                GivexTransaction accrualByAmountGivexTransaction = GivexTransaction.GetAccrualByAmountTransaction(order);
                if (accrualByAmountGivexTransaction != null)
                {
                    job.AddLine(String.Format(Properties.Resources.PointsAccured, accrualByAmountGivexTransaction.Points));
                    switch (_givexSettings.RedemptionType)
                    {
                        case GivexRedemptionType.CashbackRedemption:
                            job.AddLine(String.Format(Properties.Resources.MonetaryBalance, accrualByAmountGivexTransaction.MonetaryBalance));
                            break;
                        case GivexRedemptionType.PointRedemption:
                            job.AddLine(String.Format(Properties.Resources.PointsBalance, accrualByAmountGivexTransaction.PointsBalance));
                            break;
                    }
                }

            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return job;
        }

        /// <summary>
        /// LoyaltyException is logged and rethrown, and NotSupportedException is wrapped into one
        /// first. Anything else is only logged, so the calling method goes on to its own fallback
        /// return. Because LogError is called from here, the logged member name is HandleException,
        /// not the public method that failed.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }
            else if (exception is NotSupportedException)
            {
                var loyaltyException = new LoyaltyException(exception);
                LogError(loyaltyException);
                throw loyaltyException;
            }
            else
            {
                LogError(exception);
            }
        }

        /// <summary>
        /// The CallerMemberName attribute fills callingMethod with the name of the direct caller
        /// when none is passed.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName]string callingMethod = "")
        {

            _logger.LogError(exception, "Givex loyalty error in " + callingMethod);
        }

        /// <summary>
        /// Passes no account info, so the lookup window opens without a prefilled number.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            return LookupCustomer(order, null, true);
        }

        /// <summary>
        /// Refuses orders that already carry an account. It then prompts for and validates a card,
        /// fetches balances, optionally shows them, assigns the customer with a masked number, and
        /// optionally offers rewards. It returns false when the lookup is cancelled or the card is
        /// invalid.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            try
            {
                if (!string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    throw new LoyaltyException(Properties.Resources.CustomerAlreadyAssigned);
                }

                decimal pointsBalance;
                decimal monetaryBalance;
                string accountNumber;

                if (!PromptForAccountNumberAndRequestBalance(accountInfo, out accountNumber, out pointsBalance, out monetaryBalance))
                {
                    return false;
                }

                if (_givexSettings.ShowAccountBalanceOnCustomerAssign)
                {
                    // No popup appears when both balances are zero; cashback mode shows both
                    // balances, and any other mode shows points only.
                    if (pointsBalance != decimal.Zero || monetaryBalance != decimal.Zero)
                    {
                        if (_givexSettings.RedemptionType == GivexRedemptionType.CashbackRedemption)
                        {
                            PosClientMessageBox.Show(string.Format(Properties.Resources.PointsAndMonetaryBalance, pointsBalance, monetaryBalance), (int)DialogButtons.OK);
                        }
                        else
                        {
                            PosClientMessageBox.Show(string.Format(Properties.Resources.PointsBalance, pointsBalance), (int)DialogButtons.OK);
                        }
                    }
                }

                Order orderWithCustomerLinked;

                try
                {
                    // The point-based reward prompt throws ArgumentException when this order's
                    // CustomerAccountNumber is blank, so that path depends on the passed order
                    // object carrying the assigned account.
                    _clientInterface.AssignCustomer(order.Id, accountNumber, Syrator.Credit.CardHelper.MaskGiftCardNumber(accountNumber), CustomerIdentificationMethod.Query);
                    orderWithCustomerLinked = order;
                }
                catch (ClientException e)
                {
                    _logger.LogError(e, string.Format("Failure assigning customer to an order {0}", order.Id));
                    throw new LoyaltyException(e.Message);
                }

                if (_givexSettings.ShowRewardsOnCustomerAssign)
                {
                    PromptAndApplyDiscounts(orderWithCustomerLinked, pointsBalance, monetaryBalance);
                }

                return true;
            }
            catch (Exception exception)
            {
                HandleException(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns the raw response, which is null when none was captured; every caller does its
        /// own null and result-code checks. ReopenOrder passes a negative amount to take back
        /// credit given during a refund.
        /// </summary>
        private MerchandiseCreditResponse MerchandiseCredit(string customerAccount, decimal amount)
        {
            MerchandiseCreditResponse response = null;

            WindowController.PerformWaitAction(Properties.Resources.CreditingLoyaltyAccount, () =>
            {
                response = _givexProxy.MerchandiseCredit(new MerchandiseCreditRequest(_givexSettings.Username, _givexSettings.Password, customerAccount, amount));
            });

            return response;
        }

        /// <summary>
        /// Always allows modification; redemptions are computed from the order only when it closes.
        /// </summary>
        public bool ModifyOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Wraps the raw account data so the lookup window opens prefilled with that number.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            try
            {
                LoyaltyAccountInfo loyaltyAccountInfo = LoyaltyAccountInfo.FromAccountNumber(accountData);

                LookupCustomer(order, loyaltyAccountInfo);

                return true;
            }
            catch (Exception exception)
            {
                HandleException(exception);

                return false;
            }
        }

        /// <summary>
        /// Routes by redemption mode: cashback prompts against the monetary balance, points against
        /// the point balance.
        /// </summary>
        private void PromptAndApplyDiscounts(Order orderWithCustomerAssigned, decimal pointBalance, decimal monetaryBalance)
        {
            switch (_givexSettings.RedemptionType)
            {
                case GivexRedemptionType.CashbackRedemption:
                    PromptAndApplyDiscountsForMonetaryBasedRedemption(orderWithCustomerAssigned, monetaryBalance);
                    break;
                case GivexRedemptionType.PointRedemption:
                    PromptAndApplyDiscountsForPointBasedRedemption(orderWithCustomerAssigned, pointBalance);
                    break;
                default:
                    throw new NotSupportedException(String.Format("{0} is not supported", _givexSettings.RedemptionType));
            }
        }

        /// <summary>
        /// Cashback mode requires exactly one configured loyalty discount, and that discount must
        /// exist in the catalog with MustEnterAmount set. Otherwise a message is shown and nothing
        /// is applied. The amount prompt receives 0 and the balance, so a balance of 15.00 yields a
        /// prompt worded not to exceed 15.00.
        /// </summary>
        private void PromptAndApplyDiscountsForMonetaryBasedRedemption(Order orderToApplyDiscount, decimal monetaryBalance)
        {
            if (monetaryBalance <= decimal.Zero) // Nothing to apply
            {
                return;
            }

            if (_givexSettings.LoyaltyDiscounts.Count != 1)
            {
                PosClientMessageBox.Show(Properties.Resources.OnlyOneDiscountAllowed, (int)DialogButtons.OK);
                return;
            }

            var loyaltyDiscount = _givexSettings.LoyaltyDiscounts.First();
            Discount selectedDiscount;
            if (!_clientInterface.Discounts.TryGetValue(loyaltyDiscount.DiscountId, out selectedDiscount) || !selectedDiscount.MustEnterAmount)
            {
                PosClientMessageBox.Show(Properties.Resources.ThereAreNoQualifiedDiscountsConfigured, (int)DialogButtons.OK);
                return;
            }

            try
            {
                IdList itemIds = new IdList();
                // Item-level discounts apply to the items currently selected in the owner window;
                // an empty list is passed for other granularities.
                if (selectedDiscount.Granularity == DiscountGranularity.Item)
                {
                    itemIds.AddRange(_ownerWindow.GetSelectedItems().Select(x => x.Id));
                }
                _orderingFunctionHelper.ApplyDiscount(orderToApplyDiscount, String.Format(Properties.Resources.EnterDiscountAmountNotExceedingAccountBalance, monetaryBalance), selectedDiscount, 0, monetaryBalance, itemIds, (int)DialogButtons.OK, DiscountSource.LoyaltyAward, orderToApplyDiscount.CustomerAccountNumber);
            }
            catch (ClientException e)
            {
                _logger.LogError(e, string.Format("Failure applying loyalty discount {2}({1}), order:{0}", orderToApplyDiscount.Id, selectedDiscount.Id, selectedDiscount.Name));
                throw new LoyaltyException(e.Message);
            }
        }

        /// <summary>
        /// The points available are the account balance minus the points already held by this
        /// account's discounts on the order. For example, a balance of 500 with 200 already applied
        /// leaves 300. If the cheapest reward costs more than that, a LoyaltyException reports that
        /// no rewards are eligible.
        /// </summary>
        private void PromptAndApplyDiscountsForPointBasedRedemption(Order orderToApplyDiscount, decimal pointAccountBalance)
        {
            if (string.IsNullOrWhiteSpace(orderToApplyDiscount.CustomerAccountNumber))
            {
                throw new ArgumentException("Order doesn't have customer assigned to apply loyalty discounts.");
            }

            if (_loyaltyDiscountsByDiscountId.Count == 0)
            {
                throw new LoyaltyException(Properties.Resources.NoEligibleRewardsAvailable);
            }

            decimal alreadyAffectedAmount = TotalPointsAffectAccountBalance(orderToApplyDiscount);
            decimal total = pointAccountBalance - alreadyAffectedAmount;
            // Min would throw on an empty sequence; the count check above rules that out.
            decimal minDiscountPoints = _loyaltyDiscountsByDiscountId.Values.Min(i => i.PointValue);
            if (total < minDiscountPoints)
            {
                throw new LoyaltyException(Properties.Resources.NoEligibleRewardsAvailable);
            }

            var points = PromptDiscountsForPointRedemption(total, orderToApplyDiscount.Refund);
            
            if (points.Length == 0)
            {
                // cancelled
                return;
            }

            foreach (var point in points)
            {
                // Indexing the catalog expects every configured discount id to exist there; a
                // missing id raises KeyNotFoundException, which HandleException only logs.
                Discount discount = _clientInterface.Discounts[point.DiscountId];

                try
                {
                    IdList itemIds = new IdList();
                    if (discount.Granularity == DiscountGranularity.Item)
                    {
                        // The selected items are re-read for each chosen discount, so all
                        // item-level rewards chosen in one prompt target the same selection.
                        itemIds = new IdList(_ownerWindow.GetSelectedItems().Select(x => x.Id));
                    }
                    // Unlike cashback mode, no maximum amount is passed here.
                    _orderingFunctionHelper.ApplyDiscount(orderToApplyDiscount, Properties.Resources.EnterDiscountAmount, discount, 0, null, itemIds, (int)DialogButtons.OK, DiscountSource.LoyaltyAward, orderToApplyDiscount.CustomerAccountNumber);
                }
                catch (ClientException e)
                {
                    _logger.LogError(e, string.Format("Failure applying loyalty discount {2}({1}), order:{0}", orderToApplyDiscount.Id, discount.Id, discount.Name));
                    throw new LoyaltyException(e.Message);
                }

            }
        }

        /// <summary>
        /// Builds one button per configured reward, cheapest first, tagged with its
        /// GivexLoyaltyDiscount. Outside refunds, rewards costing more than the balance are
        /// disabled. Several can be chosen, and the validator rejects any set whose total exceeds
        /// the balance, on refunds as well. With a balance of 300 and rewards of 100 and 250,
        /// choosing both totals 350, so a message appears and the selection is refused. Cancelling
        /// returns an empty array.
        /// </summary>
        private GivexLoyaltyDiscount[] PromptDiscountsForPointRedemption(decimal pointBalance, bool isRefund)
        {
            var options = new List<ButtonChoice>();

            foreach (var discount in _loyaltyDiscountsByDiscountId.Values.OrderBy(i => i.PointValue))
            {
                var discountItem = _clientInterface.Discounts[discount.DiscountId];

                var choice = new ButtonChoice(String.Format(Properties.Resources.LoyaltyDiscountText, discountItem.Name, discount.PointValue), discount);

                if (!isRefund)
                {
                    if (discount.PointValue > pointBalance)
                    {
                        choice.IsEnabled = false;
                    }
                }

                options.Add(choice);
            }

            // Refunds always use the no-balance title. Otherwise the title shows the balance with
            // two decimals when at least one reward is affordable, or says no rewards are
            // eligible.
            string windowTitle = Properties.Resources.DiscountSelectionWindowTitleNoBalance;
            if (!isRefund)
            {
                if (options.Any(i => ((GivexLoyaltyDiscount)i.Tag).PointValue <= pointBalance))
                {
                    windowTitle = string.Format(Properties.Resources.DiscountSelectionWindowTitleWithBalance, pointBalance.ToString("F"));
                }
                else
                {
                    windowTitle = Properties.Resources.NoEligibleRewardsAvailable;
                }
            }

            ButtonChooserDlg dialog = new ButtonChooserDlg(windowTitle, ButtonChooser.ButtonDialogStyle.Catalog, options)
            {
                AllowMultipleSelection = true,
                AreSelectionsValidDelegate = selections =>
                    {
                        if (selections.Sum(i => ((GivexLoyaltyDiscount) i.Tag).PointValue) <= pointBalance)
                        {
                            return true;
                        }
                        PosClientMessageBox.Show(Properties.Resources.InsufficientPointBalance, (int)DialogButtons.OK);
                        return false;
                    },
                SelectionRequired = true,
            };

            return dialog.Show() ? dialog.SelectedItems.Cast<GivexLoyaltyDiscount>().ToArray() : new GivexLoyaltyDiscount[0];
        }

        /// <summary>
        /// The out values start as null and zero, so a false return leaves them unset in practice.
        /// False means cancel, empty text or an invalid card, the last with a message. Once the
        /// card passes, balance failures throw a LoyaltyException instead of returning false.
        /// </summary>
        private bool PromptForAccountNumberAndRequestBalance(LoyaltyAccountInfo accountInfo, out string accountNumber, out decimal pointsBalance, out decimal moneteryBalance)
        {
            accountNumber = null;
            pointsBalance = default;
            moneteryBalance = default;

            AccountLookupWindow accountLookupWindow = new AccountLookupWindow(_ownerWindow, accountInfo?.AccountNumber);
            accountLookupWindow.ShowDialog();
            if (accountLookupWindow.ViewModel.WasCanceled || string.IsNullOrEmpty(accountLookupWindow.ViewModel.LookupText))
            {
                return false;
            }

            accountNumber = accountLookupWindow.ViewModel.LookupText;

            if (!Validations.IsCardValid(_givexSettings, accountNumber))
            {
                PosClientMessageBox.Show(Properties.Resources.InvalidLoyaltyCard, (int)DialogButtons.OK);
                return false;
            }

            RetrieveLoyaltyAccountBalanceOrShowErrorMessage(accountNumber, out pointsBalance, out moneteryBalance);
            return true;
        }

        /// <summary>
        /// Needs an account already on the order; balances are fetched fresh each time, so earlier
        /// rewards on the order reduce the point figure through TotalPointsAffectAccountBalance.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    throw new LoyaltyException(Properties.Resources.CustomerIsNotAssigned);
                }

                decimal pointsBalance;
                decimal moneteryBalance;
                RetrieveLoyaltyAccountBalanceOrShowErrorMessage(order.CustomerAccountNumber, out pointsBalance, out moneteryBalance);

                PromptAndApplyDiscounts(order, pointsBalance, moneteryBalance);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        public void RemoveCustomerFromOrder(Order order)
        {
        }

        /// <summary>
        /// Undoes each recorded transaction in a fixed order: point redemption, cashback
        /// redemption, accrual, refund reduction, then merchandise credit. Each record is removed
        /// only after its reversal succeeds. A failure therefore stops the sequence, leaving the
        /// failed record and all later ones on the order, while earlier ones are already reversed
        /// and removed.
        /// </summary>
        public void ReopenOrder(Order order)
        {
            try
            {
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    return;
                }

                // Cancels by reference number. Point redemptions send only points, while accruals
                // and reductions send amount and units with zero points.
                Action<string, decimal, decimal, decimal> cancelTransaction = (givexReferencenumber, amount, units, points) =>
                        {
                            PointsCancelResponse cancelResponse = null;
                            WindowController.PerformWaitAction(Properties.Resources.DebitingLoyaltyAccount, () => cancelResponse = _givexProxy.PointsCancel(new PointsCancelRequest(_givexSettings.Username, _givexSettings.Password, order.CustomerAccountNumber, amount, units, points, givexReferencenumber)));
                            if (cancelResponse == null)
                            {
                                throw new LoyaltyException(Properties.Resources.FailureCancelingLoyaltyPoints);
                            }
                            if (cancelResponse.ResultCode != ResultCode.Success)
                            {
                                throw new LoyaltyException(cancelResponse.ErrorMessage);
                            }
                        };

                GivexTransaction pointsRedemptionTransaction = GivexTransaction.GetPointsRedemptionTransaction(order);
                if (pointsRedemptionTransaction != null)
                {
                    cancelTransaction(pointsRedemptionTransaction.GivexReferenceNumber, 0.0m, 0.0m, pointsRedemptionTransaction.Points);
                    GivexTransaction.RemovePointRedemptionTransactionFromOrder(order);
                }

                GivexTransaction cashBackRedemptionTransaction = GivexTransaction.GetCashbackRedemptionTransaction(order);
                if (cashBackRedemptionTransaction != null)
                {
                    // Since this is in through an attempted redemption method the undo should happen online.
                    MerchandiseCreditResponse response = MerchandiseCredit(order.CustomerAccountNumber, cashBackRedemptionTransaction.Amount);
                    if (response == null)
                    {
                        throw new LoyaltyException(Properties.Resources.FailureCancelingLoyaltyPoints);
                    }
                    if (response.ResultCode != ResultCode.Success)
                    {
                        throw new LoyaltyException(response.ErrorMessage);
                    }

                    GivexTransaction.RemoveCashbackRedemptionTransactionFromOrder(order);
                }

                GivexTransaction accrualByAmountTransaction = GivexTransaction.GetAccrualByAmountTransaction(order);
                if (accrualByAmountTransaction != null)
                {
                    cancelTransaction(accrualByAmountTransaction.GivexReferenceNumber, accrualByAmountTransaction.Amount, accrualByAmountTransaction.Units, 0.0m);
                    GivexTransaction.RemoveAccrualTransactionFromOrder(order);
                }

                GivexTransaction reductionTransaction = GivexTransaction.GetReductionTransaction(order);
                if (reductionTransaction != null)
                {
                    cancelTransaction(reductionTransaction.GivexReferenceNumber, reductionTransaction.Amount, reductionTransaction.Units, 0.0m);
                    GivexTransaction.RemoveReductionTransactionFromOrder(order);
                }

                GivexTransaction merchantCreditTransaction = GivexTransaction.GetMerchantCreditTransaction(order);
                if (merchantCreditTransaction != null)
                {
                    // Since this is in through an attempted redemption method the undo should happen online.
                    MerchandiseCreditResponse response = MerchandiseCredit(order.CustomerAccountNumber, -merchantCreditTransaction.Amount);
                    if (response == null)
                    {
                        throw new LoyaltyException(Properties.Resources.FailureCancelingLoyaltyPoints);
                    }
                    if (response.ResultCode != ResultCode.Success)
                    {
                        throw new LoyaltyException(response.ErrorMessage);
                    }

                    GivexTransaction.RemoveMerchantCreditTransactionFromOrder(order);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        public void ReplaceCard(IGiftCard oldCard, IGiftCard newCard, Order order)
        {
            try
            {
                PosClientMessageBox.Show(Properties.Resources.CardsReplacementIsNotSupported, (int)DialogButtons.OK);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// The service returns both balances as strings. decimal.TryParse uses the invariant culture,
        /// and an unparsable value throws instead of defaulting to zero.
        /// </summary>
        internal void RetrieveLoyaltyAccountBalanceOrShowErrorMessage(string accountNumber, out decimal pointsBalance, out decimal monetaryBalance)
        {
            // Despite the name, no message is shown here: each failure raises a LoyaltyException
            // for the caller. NumberStyles.Number accepts grouping and a decimal point, so
            // "1,234.50" parses to 1234.50.
            BalanceResponse response = null;
            WindowController.PerformWaitAction(Properties.Resources.RequestingLoyaltyBalance, () => response = _givexProxy.Balance(new BalanceRequest(_givexSettings.Username, _givexSettings.Password, accountNumber, null)));
            if (response == null)
            {
                throw new LoyaltyException(Properties.Resources.FailureRequestingLoyaltyAccountBalance);
            }
            if (response.ResultCode != ResultCode.Success)
            {
                throw new LoyaltyException(response.ErrorMessage);
            }

            if (!decimal.TryParse(response.PointsBalance, NumberStyles.Number, CultureInfo.InvariantCulture, out pointsBalance))
            {
                throw new LoyaltyException(Properties.Resources.InvalidAccountPointsBalance);
            }

            if (!decimal.TryParse(response.CertificateBalance, NumberStyles.Number, CultureInfo.InvariantCulture, out monetaryBalance))
            {
                throw new LoyaltyException(Properties.Resources.InvalidAccountMonetaryBalance);
            }
        }

        decimal TotalMonetaryAmountToAffectAccountBalance(Order order)
        {
            // Counts only discounts recorded against the order's current account; for example, two
            // such discounts of 5.00 and 2.50 give 7.50.
            return GetOrderGivexDiscounts(order).Where(i => i.ExternalLoyaltyAccount == order.CustomerAccountNumber).Sum(i => i.Amount);
        }

        decimal TotalPointsAffectAccountBalance(Order order)
        {
            // Sums configured point costs, not discount amounts. The indexer cannot miss, because
            // GetOrderGivexDiscounts keeps only ids present in the dictionary.
            return GetOrderGivexDiscounts(order).Where(i => i.ExternalLoyaltyAccount == order.CustomerAccountNumber).Sum(i => _loyaltyDiscountsByDiscountId[i.DiscountId].PointValue);
        }

        public void VoidActivateCard(IGiftCard card, Order order)
        {
            // Only applies to Gift Cards
        }

        /// <summary>
        /// Makes no service call; redemptions are posted from CloseOrder using the discounts still
        /// on the order at that time.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
        }

        /// <summary>
        /// The passed services are not used. A LoyaltyException from the balance request is shown
        /// and returns false. A cancelled lookup or an invalid card still returns true, and other
        /// exceptions propagate, since BalanceInquiry does not go through HandleException.
        /// </summary>
        public bool CheckGiftCardBalance(Order order, IGiftCardService giftCardService, Pos.Windows.Common.IOrderingFunctionHelper orderingFunctionHelper, Pos.Windows.Common.IOrderingValidationHelper orderingValidationHelper, IPaymentDeviceService paymentDeviceService)
        {
            try
            {
                BalanceInquiry(null, order);
            }
            catch (LoyaltyException ex)
            {
                PosClientMessageBox.Show(ex.Message, (int)DialogButtons.OK);
                return false;
            }
            
            return true;
        }
        #endregion

        #endregion
    }

}
