/*
 * Connects the point-of-sale ordering flow to the Beanstalk loyalty service, and sends every
 * remote call through IBeanstalkLoyaltyProxy. Looking up a customer stores the member's phone as
 * the order's CustomerAccountNumber. It then offers the member's usable offers as loyalty-award
 * discounts. Closing the order sends a finalize-check request, then redeems the member offer ids
 * matched to the order's loyalty discounts and saves them under
 * "BeanstalkLoyalty_RedeemedOfferIds" in the order's additional data. ReopenOrder unredeems those
 * saved ids, and VoidRewards trims the saved list. The public entry points catch exceptions into
 * HandleException, which logs them, rethrows only LoyaltyException and swallows all other types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Pos.Groups;
using Pos.Loyalty.Beanstalk.Models;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Exceptions;
using IClientInterface = Pos.Windows.IClientInterface;
using PaymentBase = Pos.State.Ordering.IPayment;

namespace Pos.Loyalty.Beanstalk
{
    public class BeanstalkLoyaltyProvider : IExternalLoyaltyProvider, IRewardsRedeemableLoyalty
    {
        /// <summary>
        /// Built in the constructor from the loaded settings. Communication failures reach this
        /// class as LoyaltyProviderCommunicationException, and each call site turns them into a
        /// LoyaltyException.
        /// </summary>
        private readonly IBeanstalkLoyaltyProxy _beanstalkProxy;
        private readonly BeanstalkSettings _beanstalkSettings;
        /// <summary>
        /// Assigned with an `as` cast, so it holds null when the supplied client interface is
        /// another implementation. It supplies the orders, discount definitions and items, and it
        /// assigns customers and applies or removes discounts.
        /// </summary>
        private readonly ClientInterface _clientInterface;
        private readonly ILogger<BeanstalkLoyaltyProvider> _logger;
        /// <summary>
        /// Used only to read the currently selected order items when an item-level discount is
        /// applied.
        /// </summary>
        private readonly PosMainWindow _orderingMainWindow;

        /// <summary>
        /// These fixed capability answers depend on neither settings nor state.
        /// </summary>
        public bool CanCancelGetCustomerInformation => false;

        public bool IsSameAsGiftCardProvider => false;

        public bool ModifyRedemptionsWhenOrderModified => false;

        public ExternalLoyaltyProviderOptions Options => ExternalLoyaltyProviderOptions.RequiresCustomer;

        public bool SupportsEnterLoyaltyCodeCommand => false;

        /// <summary>
        /// The order of steps matters: _clientInterface must be set before the settings are read,
        /// and the settings must be loaded before the proxy's connection properties are built from
        /// them.
        /// </summary>
        public BeanstalkLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            Guard.ArgumentNotNull(loyaltyConstructorArguments, nameof(loyaltyConstructorArguments));
            Guard.ArgumentNotNull(loyaltyConstructorArguments.LoggerFactory, nameof(loyaltyConstructorArguments.LoggerFactory));
            Guard.ArgumentNotNull(loyaltyConstructorArguments.ClientInterface, nameof(loyaltyConstructorArguments.ClientInterface));

            _logger = loyaltyConstructorArguments.LoggerFactory.CreateLogger<BeanstalkLoyaltyProvider>();
            _clientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;
            var factory = Guard.ArgumentNotNull(loyaltyConstructorArguments.IntegrationSettingsFactory, nameof(loyaltyConstructorArguments.IntegrationSettingsFactory));
            _beanstalkSettings = factory.GetLoyaltySettings<BeanstalkSettings>(_clientInterface);
            _beanstalkProxy = new BeanstalkLoyaltyJsonRestfulProxy(loyaltyConstructorArguments.LoggerFactory.CreateLogger<BeanstalkLoyaltyJsonRestfulProxy>(),
                new BeanstalkLoyaltyConnectionProperties(_beanstalkSettings));
            _orderingMainWindow = Guard.ArgumentNotNull(loyaltyConstructorArguments.OwnerWindow, nameof(loyaltyConstructorArguments.OwnerWindow));
        }

        /// <summary>
        /// Activates the account only when the lookup finds no member (MemberId &lt;= 0); an
        /// existing member is simply attached. If activation fails, a message is shown and the
        /// order is left unchanged.
        /// </summary>
        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                // The not-found message is suppressed, so an unknown number returns a member with
                // MemberId <= 0 instead of throwing, and that value is the signal to activate.
                var member = LookupCustomer(accountInfo.CardData.Number, true);
                if (member.Phone == null)
                    member.Phone = accountInfo.CardData.Number;
                if (member.MemberId <= 0)
                {
                    // For example, when card number 1234567890 is unknown, the member has no
                    // phone, so Phone becomes "1234567890" and that value is both activated and
                    // stored on the order.
                    if (!_beanstalkProxy.ActivateAccount(member.Phone))
                    {
                        PosClientMessageBox.Show(Loyalty.Beanstalk.Properties.Resources.UnableToActivateAccount);
                        return;
                    }
                }
                order.CustomerAccountNumber = member.Phone;
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        public bool CanCloseOrder(Order order) => true;

        /// <summary>
        /// Returns early when the order has no loyalty account. Otherwise the check is always
        /// finalized first, and offers are redeemed only for non-refund orders that carry matched
        /// offers.
        /// </summary>
        public void CloseOrder(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                    return;

                // Throws LoyaltyException when the member is not found, and HandleException
                // rethrows it to the caller.
                var member = LookupCustomer(order.CustomerAccountNumber);
                // The matched offer ids are collected and materialized before finalization, so the
                // same set is both saved and redeemed.
                var offersToRedeem = GetUniqueMemberOfferIdsOnOrder(order, member).ToArray();

                //Call FinalizeCheck now to capture the sales record with Beanstalk
                SendCheckFinalizationRequest(order, member.MemberId);

                // A refund is still reported to the service by the finalization call above, but
                // nothing is redeemed.
                if (order.Refund)
                    return;

                if (!offersToRedeem.Any())
                    return;

                //If we get to this point - save the offers that we are about to redeem to the order (for voiding later if needed)
                SaveBeanstalkDataToOrder(order, offersToRedeem);

                // The ids were saved before this attempt, so they stay on the order even when
                // RedeemReward returns false or throws; ReopenOrder and VoidRewards work from that
                // saved list.
                try
                {
                    // A false result becomes OfferNotRedeemed. A communication failure is wrapped
                    // with the original exception kept as the inner exception, and both kinds
                    // propagate through HandleException.
                    if (!_beanstalkProxy.RedeemReward(order.CustomerAccountNumber, order.GetIdFormatted(PosWindowsClient.ClientInterface.GroupSettings), offersToRedeem))
                        throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.OfferNotRedeemed);
                }
                catch (LoyaltyProviderCommunicationException ex)
                {
                    throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.ExternalLoyaltyProviderCommunicationError, ex);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// An active discount counts as a loyalty discount when its ExternalLoyaltyAccount is
        /// non-empty. The query is lazy, so it is evaluated again on each enumeration.
        /// </summary>
        private static IEnumerable<OrderDiscount> GetActiveLoyaltyDiscounts(Order order)
        {
            return order.GetActiveDiscounts()
                .Where(i => !string.IsNullOrEmpty(i.ExternalLoyaltyAccount));
        }

        public string GetOrderLabel(Order order)
        {
            try
            {
                // If masking throws anything other than a LoyaltyException, the error is logged
                // and an empty label is returned.
                return CardHelper.MaskGiftCardNumber(order.CustomerAccountNumber);
            }
            catch (Exception exception)
            {
                HandleException(exception);

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty job when no account is assigned. After a swallowed error it returns
        /// whatever lines were added before the failure.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            PrintJob printJob = new PrintJob();

            try
            {
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                    return printJob;

                // The lookup runs before any line is added, so a failed lookup leaves the job
                // empty.
                var member = LookupCustomer(order.CustomerAccountNumber);

                //Format the phone number and add it to the printing job
                if (order.CustomerAccountNumber.Length == 10)
                {
                    // Only the length is checked, not the characters. For example, "1234567890"
                    // prints as "(123) 456-7890".
                    string areaCode = order.CustomerAccountNumber.Substring(0, 3);
                    string prefix = order.CustomerAccountNumber.Substring(3, 3);
                    string suffix = order.CustomerAccountNumber.Substring(6, 4);
                    printJob.AddLine(string.Format(Loyalty.Beanstalk.Properties.Resources.ReceiptPhoneNumber, "(" + areaCode + ") " + prefix + "-" + suffix));
                }
                else
                {
                    printJob.AddLine(string.Format(Loyalty.Beanstalk.Properties.Resources.ReceiptPhoneNumber, order.CustomerAccountNumber ?? ""));
                }

                // The balance comes from the lookup just made, so it reflects the service's figure
                // when the receipt is printed.
                printJob.AddLine(string.Format(Loyalty.Beanstalk.Properties.Resources.PointsBalance, member.Points));
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return printJob;
        }

        /// <summary>
        /// Get a hashset of member offers that are in use on other active unclosed orders in this client state
        /// </summary>
        private HashSet<int> GetUniqueMemberOfferIdsActiveInState(BeanstalkMember loyaltyMember)
        {
            // Orders are matched by account number equal to the member's phone. Any unclosed order
            // with discounts in Orders counts, including the order being edited if it is present
            // there, and the HashSet removes duplicate ids.
            HashSet<int> offersAlreadyInUseOnOrders = new HashSet<int>();
            foreach (var order in _clientInterface.Orders.Values
                .Where(i => i.CustomerAccountNumber == loyaltyMember.Phone && !i.Closed && i.Discounts.Any()))
            {
                offersAlreadyInUseOnOrders.AddRange(GetUniqueMemberOfferIdsOnOrder(order, loyaltyMember));
            }

            return offersAlreadyInUseOnOrders;
        }

        /// <summary>
        /// GetUniqueMemberOfferIdsOnOrder - returns the MemberOfferIds of the Beanstalk offers for loyalty discounts for the loyalty member on the order.
        /// </summary>
        private HashSet<int> GetUniqueMemberOfferIdsOnOrder(Order order, BeanstalkMember loyaltyMember)
        {
            // For example, suppose two active loyalty discounts both map to code A, and the member
            // holds unredeemed A offers 7 (earlier start) and 9. The first discount takes 7 and
            // the second takes 9, and a third A discount would match nothing.
            HashSet<int> offersToRedeem = new HashSet<int>();
            //Find all the discounts applied to the order that are for the Beanstalk loyalty program.
            if (order.Discounts.Any())
            {
                var beanstalkDiscounts = GetActiveLoyaltyDiscounts(order);

                //Find the corresponding offer on the member's rewards with the earliest start date that has not been redeemed.
                foreach (var beanstalkDiscount in beanstalkDiscounts)
                {
                    // When no definition is found, ExternalId compares as null, so only offers
                    // whose OfferCode is null can match.
                    var discount = _clientInterface.Discounts.GetById(beanstalkDiscount.DiscountId);
                    var offer = loyaltyMember.Offers
                        .OrderBy(i => i.StartDate)
                        .FirstOrDefault(i => !i.RedeemedDate.HasValue && 
                                             i.OfferCode == discount?.ExternalId &&
                                             offersToRedeem.All(o => o != i.MembersOfferId));

                    // Discounts without a matching offer add nothing, so the set can be smaller
                    // than the number of loyalty discounts.
                    if (offer != null)
                        offersToRedeem.Add(offer.MembersOfferId);

                }
            }

            return offersToRedeem;
        }

        /// <summary>
        /// Every exception is logged, and only a LoyaltyException is rethrown; other exceptions let
        /// the caller carry on to its fallback return value. Because LogError is called from here,
        /// the logged method name is HandleException.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }
            LogError(exception);
        }

        protected bool IsCustomerAssignedToOrder(Order order, bool showErrorIfCustomerIsAssigned)
        {
            // An assigned customer is identified only by a non-empty CustomerAccountNumber.
            var result = !string.IsNullOrEmpty(order.CustomerAccountNumber);
            if (result && showErrorIfCustomerIsAssigned)
            {
                PosClientMessageBox.Show(Loyalty.Beanstalk.Properties.Resources.CustomerAlreadyAssigned);
            }

            return result;
        }

        /// <summary>
        /// The whitespace guard runs outside the try block, so its exception is not converted. A
        /// member counts as not found when MemberId &lt;= 0; with the suppress flag set, that
        /// member is returned to the caller. Communication failures become a LoyaltyException
        /// without an inner exception.
        /// </summary>
        internal BeanstalkMember LookupCustomer(string memberIdentifier, bool suppressNotFoundMessage = false)
        {
            Guard.StringArgumentNotNullOrWhiteSpace(memberIdentifier, nameof(memberIdentifier));

            BeanstalkMember result;
            try
            {
                result = _beanstalkProxy.LookupCustomer(memberIdentifier);
                if (!suppressNotFoundMessage && result.MemberId <= 0)
                {
                    throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.AccountNotFound);
                }
            }
            catch (LoyaltyProviderCommunicationException)
            {
                throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.ExternalLoyaltyProviderCommunicationError);
            }

            return result;
        }

        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, $"Beanstalk loyalty error in {callingMethod}");
        }

        /// <summary>
        /// Passes no account info, so the lookup window is shown, with showMessage left at its
        /// default.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            Guard.ArgumentNotNull(order, nameof(order));

            return LookupCustomer(order, null);
        }

        /// <summary>
        /// Returns false when a customer is already assigned (after showing a message), when the
        /// dialog is cancelled, or when an error is swallowed. It returns true otherwise, including
        /// when the dialog closes without a selected account.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                if (IsCustomerAssignedToOrder(order, true))
                    return false;

                // Look up customer by account info if info was given
                if (!string.IsNullOrEmpty(accountInfo?.PhoneNumber ?? string.Empty))
                {
                    var member = LookupCustomer(accountInfo.PhoneNumber);
                    // The entered number is used when the member record carries no phone.
                    _clientInterface.AssignCustomer(order.Id, member.Phone ?? accountInfo.PhoneNumber);

                    if (member.Offers.Count > 0)
                    {
                        // The offer count is checked first, so the no-offers message cannot appear
                        // on this path.
                        PromptAndApplyApplicableDiscount(order, member, false);
                    }
                }
                else
                {
                    var accountLookupWindow = new AccountLookupWindow(this);
                    // ShowDialog returns a nullable bool, and only an explicit false is treated as
                    // cancel.
                    if (accountLookupWindow.ShowDialog() == false)
                        return false;
                    var selectedMember = accountLookupWindow.SelectedAccount;
                    if (selectedMember != null)
                    {
                        _clientInterface.AssignCustomer(order.Id, selectedMember.Phone);

                        // If the loyalty member has available offers, allow the user to apply any applicable offer to the order
                        if (selectedMember.Offers.Count > 0)
                        {
                            PromptAndApplyApplicableDiscount(order, selectedMember, false);
                        }
                    }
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
        /// PromptAndApplyApplicableDiscount - this method will compile a list of unreedemed member offers and
        /// apply any offer the user selects on the provided order
        /// </summary>
        private void PromptAndApplyApplicableDiscount(Order order, BeanstalkMember loyaltyMember, bool suppressNoOffersMessage = false)
        {
            // With no member and no account on the order there is nothing to look up, so the
            // method returns without any message.
            if (loyaltyMember == null && string.IsNullOrEmpty(order.CustomerAccountNumber))
                return;

            //If we haven't looked up the member yet, we'll look it up by the order's CustomerAccountNumber
            if (loyaltyMember == null)
                loyaltyMember = LookupCustomer(order.CustomerAccountNumber);

            // The no-offers message appears only when the caller has not suppressed it.
            if (loyaltyMember.Offers.Count == 0)
            {
                if (!suppressNoOffersMessage)
                {
                    PosClientMessageBox.Show(Loyalty.Beanstalk.Properties.Resources.NoOffersForMember);
                }
                return;
            }

            //This HashSet will keep a running list of all the user's rewards that are active in this state (other orders or current unsaved order)
            var offersAlreadyInUseOnOrders = GetUniqueMemberOfferIdsOnOrder(order, loyaltyMember);

            //Get a list of active offers on Orders in State and add those to the offersAlreadyInUseOnOrders list
            offersAlreadyInUseOnOrders.AddRange(GetUniqueMemberOfferIdsActiveInState(loyaltyMember));

            //Create a collection of the loyalty member's unredeemed rewards that haven't already been used on an order in this state
            List<OfferBinder> offersToBind = loyaltyMember.Offers
                            .Where(i => !i.RedeemedDate.HasValue &&
                                        i.EndDate >= DateTime.Today &&
                                        i.StartDate <= DateTime.Today &&
                                        offersAlreadyInUseOnOrders.All(o => o != i.MembersOfferId))
                            .Select(offer => new OfferBinder(offer.EndDate, offer.MembersOfferId, offer.OfferCode, offer.OfferName))
                            .ToList();

            // If there are no rewards to apply, simply ignore
            if (offersToBind.Count == 0)
                return;

            //Populate the collection of viewable offers
            var redeemRewardsWindow = new RedeemRewardsWindow { Offers = offersToBind };

            // The window only lists offers that are unredeemed, not already in use on an order,
            // and inside their StartDate to EndDate range, both ends inclusive. An offer ending
            // today is listed; one starting tomorrow is not.
            if (redeemRewardsWindow.ShowDialog() == false)
                return;

            if (redeemRewardsWindow.SelectedOffers.Count == 0)
                return;

            // Collects selected offers that have no discount definition with a matching
            // ExternalId, so they can be reported together.
            var notApplied = new List<OfferBinder>();

            foreach (var selectedoffer in redeemRewardsWindow.SelectedOffers)
            {
                // Offers are matched by OfferCode against the discount definition's ExternalId,
                // and the first definition that matches is used.
                var discount = _clientInterface.Discounts.Values.ToList().FirstOrDefault(i => i.ExternalId == selectedoffer.OfferExternalId);
                if (discount == null)
                {
                    notApplied.Add(selectedoffer);
                    continue;
                }

                try
                {
                    var discountItemIdsList = new IdList();
                    // Item-level discounts apply to the items currently selected in the main
                    // window. All other granularities pass an empty id list.
                    if (discount.Granularity == DiscountGranularity.Items)
                    {
                        discountItemIdsList = new IdList(_orderingMainWindow?.GetSelectedItems().Select(x=>x.Id));  
                    }

                    _clientInterface.ApplyDiscount(order.Id, discount.Id, 0, 0, discountItemIdsList, string.Empty, Guid.Empty, -1, 0, 0, DiscountSource.LoyaltyAward, order.CustomerAccountNumber);
                }
                catch (ClientException ex)
                {
                    // The failure is logged and turned into a LoyaltyException carrying the same
                    // message. Offers applied earlier in this loop stay applied, and later ones
                    // are not attempted.
                    LogError(ex, $"Failure applying loyalty discount {discount.Name}({selectedoffer.OfferName}), order:{order.Id}");
                    throw new LoyaltyException(ex.Message);
                }
            }
            // Unmapped offers are listed alphabetically in one message, after all the mapped ones
            // have been applied.
            if (notApplied.Count > 0)
            {
                PosClientMessageBox.Show(string.Format(Loyalty.Beanstalk.Properties.Resources.DiscountsNotMapped, notApplied.OrderBy(i => i.OfferName).Select(i => i.OfferName).ToSeparatedString(", ")));
            }
        }

        /// <summary>
        /// Nothing is redeemed with the service here. The method only prompts and applies
        /// discounts, and redemption happens in CloseOrder. The no-offers message is shown here
        /// because suppression defaults to false.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                //If there isn't a loyalty account assigned to the order, we can't do anything.
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                    return;

                var loyaltyMember = LookupCustomer(order.CustomerAccountNumber);

                //Since this is getting called from the ManagerApps, I'm going to display a message that says there 
                //aren't any offers.
                PromptAndApplyApplicableDiscount(order, loyaltyMember);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        public bool ModifyOrder(Order order) => true;

        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true) => true;

        /// <summary>
        /// The remove call is skipped when there are no loyalty discounts. The method returns true
        /// in both cases.
        /// </summary>
        private bool RemoveBeanstalkDiscountsFromOrder(Order order)
        {
            var discountIds = GetActiveLoyaltyDiscounts(order).ToIdList(i => i.Id);
            if (discountIds.Count == 0)
                return true;
            _clientInterface.RemoveDiscounts(order.Id, discountIds);
            return true;
        }

        /// <summary>
        /// Removes only the loyalty discounts; this method does not change the order's account
        /// number.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                RemoveBeanstalkDiscountsFromOrder(order);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Refunds are skipped because CloseOrder never redeems for them.
        /// </summary>
        public void ReopenOrder(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));

                var activeLoyaltyDiscounts = GetActiveLoyaltyDiscounts(order);
                if (!order.Refund && activeLoyaltyDiscounts.Any())
                {
                    UnredeemRewards(order);
                    // The entry is cleared only when every unredeem succeeded, because any failure
                    // throws before this line.
                    order.ClearAdditionalDataValue("BeanstalkLoyalty_RedeemedOfferIds");
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Save a list of Beanstalk redeemed offers to the order for cancel or reopen.
        /// </summary>
        private static void SaveBeanstalkDataToOrder(Order order, IEnumerable<int> offerIds)
        {
            // The ids are stored comma-separated; for example, {7, 9} is stored as "7,9".
            order.SetAdditionalDataValue("BeanstalkLoyalty_RedeemedOfferIds", offerIds.ToSeparatedString(","));
        }

        private void SendCheckFinalizationRequest(Order order, int loyaltyMemberId)
        {
            // Builds the request from the order's totals, times and items, and throws a
            // LoyaltyException when the service does not accept it.
            var beanstalkOrderItems = new BeanstalkOrderItem().GetBeanstalkOrderItemsFromOrder(order, _clientInterface.Items).ToArray();

            //Determine whether the customer has tipped on this order.
            bool customerTipped = order.Payments.Where(i => !i.Deleted).Any(i => i.TipAmount > 0m);

            // Deleted payments are excluded. For example, tips of 2.00 and 0 plus a deleted
            // payment with a 5.00 tip give customerTipped true and tipAmount 2.00.
            decimal tipAmount = order.Payments.Where(i => !i.Deleted).Sum(i => i.TipAmount);
            var checkFinalizationRequest = new FinalizeCheckRequest(order.CloseTime,
                                                                _clientInterface.CurrentEmployeeId,
                                                                order.DiscountTotal,
                                                                order.Refund,
                                                                customerTipped,
                                                                order.Training,
                                                                beanstalkOrderItems,
                                                                loyaltyMemberId,
                                                                order.GetIdFormatted(PosWindowsClient.ClientInterface.GroupSettings),
                                                                order.OpenTime,
                                                                order.SubTotal,
                                                                order.Tax,
                                                                order.TerminalId,
                                                                tipAmount,
                                                                order.Total);

            try
            {
                var response =_beanstalkProxy.FinalizeCheck(checkFinalizationRequest);

                // A rejected finalization is logged with any message the service returned. The
                // resulting LoyaltyException stops CloseOrder before any redemption.
                if (!response.Succeeded)
                {
                    _logger.LogError(string.IsNullOrEmpty(response.Message) ?
                        $"Beanstalk CheckFinalization failed with no error data returned: orderId {order.Id}" :
                        $"Beanstalk CheckFinalization failed with error: {response.Message}, orderId {order.Id}");

                    throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.UnableToFinalizeCheck);
                }
            }
            catch (LoyaltyProviderCommunicationException)
            {
                throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.ExternalLoyaltyProviderCommunicationError);
            }
        }

        /// <summary>
        /// UnredeemRewards - calls Beanstalk UnredeemReward via proxy for the Ids in the IOrder.AdditionalData Beanstalk data item
        /// </summary>
        private void UnredeemRewards(IOrder order)
        {
            var offerData = order.AdditionalData.FirstOrDefault(i => i.Name == "BeanstalkLoyalty_RedeemedOfferIds");
            if (offerData == null)
                return;
            // Ids are unredeemed one at a time in stored order. The first failure throws, so
            // earlier ids stay unredeemed with the service and later ids are not attempted.
            var orderOfferIdStrings = offerData.Value.Split(',');
            foreach (var offerIdString in orderOfferIdStrings)
            {
                // Entries that are not numeric, including empty ones, are
                // skipped.
                if (int.TryParse(offerIdString, out var offerId))
                {
                    try
                    {
                        //Call Beanstalk to unredeem the rewards
                        var transactionResult = _beanstalkProxy.UnredeemReward(offerId);
                        if (!transactionResult.Succeeded)
                        {
                            _logger.LogError(string.IsNullOrEmpty(transactionResult.Message) ?
                                $"Beanstalk UnRedeem failed with no error data returned: orderId {order.Id}" :
                                $"Beanstalk UnRedeem failed with error: {transactionResult.Message}, orderId {order.Id}");

                            throw new LoyaltyException(string.Format(Loyalty.Beanstalk.Properties.Resources.OfferNotUnredeemed, offerIdString));
                        }
                    }
                    catch (LoyaltyProviderCommunicationException)
                    {
                        throw new LoyaltyException(Loyalty.Beanstalk.Properties.Resources.ExternalLoyaltyProviderCommunicationError);
                    }
                }
            }
        }

        /// <summary>
        /// Intentionally a no-op for this provider.
        /// </summary>
        public void VoidActivateCard(IGiftCard card, Order order) { }

        /// <summary>
        /// VoidRewards - called when a credit payment is cancelled or the CloseOrder exception is being handled.
        /// This method removes the member offer ids matching the given discounts from the redeemed offer ids saved in the
        /// order's AdditionalData.
        /// </summary>
        /// <param name="order">The order that the rewards were used on.</param>
        /// <param name="orderDiscountIds">The ids of the discounts whose offers are removed.</param>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                Guard.ArgumentNotNull(order, nameof(order));
                Guard.ArgumentNotNull(orderDiscountIds, nameof(orderDiscountIds));

                //Get all the NameValuePair strings that are in the order AdditionalData
                var addtnlDataList = order.AdditionalData;
                // Each of these early returns leaves the order untouched.
                if (addtnlDataList == null)
                    return;

                //Find just the ones that specifically announce the Beanstalk offer Ids for this order
                var offerData = order.AdditionalData.FirstOrDefault(i => i.Name == "BeanstalkLoyalty_RedeemedOfferIds");
                if (offerData == null)
                    return;

                //Load the original list of Offer Ids
                var offerIds = offerData.Value;

                //Remove the Offer Ids listed in the orderDiscountIds list
                var member = LookupCustomer(order.CustomerAccountNumber);
                // The member lookup above throws when the account is unknown. The stored ids are
                // compared as strings, not parsed.
                var remainingIds = offerIds.Split(',').ToList();
                // Each order discount id is mapped to its order discount and then to its
                // definition; an order discount that is missing falls back to definition id 0.
                foreach (var discount in orderDiscountIds.Select(orderDiscountId => _clientInterface.Discounts.GetById(order.Discounts.GetById(orderDiscountId)?.DiscountId ?? 0)))
                {
                    // Each discount removes one stored member offer id whose offer carries the
                    // discount's code. Whole ids are compared, never substrings.
                    var offer = member.Offers.FirstOrDefault(i => i.OfferCode == discount?.ExternalId &&
                                                                  remainingIds.Contains(i.MembersOfferId.ToString()));
                    // For example, with "7,9" stored and one discount whose code matches offers 7
                    // and 9, the first offer in the member's list is removed, leaving "9".
                    if (offer != null)
                        remainingIds.Remove(offer.MembersOfferId.ToString());
                }
                // When every id has been removed, an empty string is stored rather than the entry
                // being dropped.
                offerIds = string.Join(",", remainingIds);

                //Clear the old list of offerIds from the order
                order.ClearAdditionalDataValue("BeanstalkLoyalty_RedeemedOfferIds");

                //Add the new, updated list of Offer Ids to the order
                order.SetAdditionalDataValue("BeanstalkLoyalty_RedeemedOfferIds", offerIds);
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }
    }
}
