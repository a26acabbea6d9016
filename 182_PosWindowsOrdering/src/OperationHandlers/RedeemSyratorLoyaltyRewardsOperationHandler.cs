/*
 * Holds the shared flow for redeeming Syrator loyalty awards on an order for one customer. Execute
 * gets candidate awards from the subclass's GetApplicableAwards and splits them by the reward's
 * PromptForRedemption flag. It passes both lists to the subclass's PromptForAwardsToApply, then
 * applies each accepted award by reward type. Discounts go through ApplyDiscount and gift card
 * rewards through ReloadOrCreateGiftCard. Credited gift card and free item awards are then
 * redeemed with the client, and successful rewards are summarized in one message box.
 * GetLoyaltyAwards and GetOnlyAvailableForRedemption give subclasses a filtered award list ordered
 * by expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrator.Services;
using Payment.Common;
using Pos.Client;
using Pos.Common;
using Pos.Historical;
using Pos.Loyalty;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Service;

namespace Pos.Windows.Ordering.OperationHandlers
{
    internal abstract class RedeemSyratorLoyaltyRewardsOperationHandler
    {
        private readonly IGiftCardService _giftCardService;

        protected Pos.Customer Customer { get; }

        protected Pos.State.Order Order { get; }


        protected RedeemSyratorLoyaltyRewardsOperationHandler(Pos.Customer customer, Pos.State.Order order,
            IGiftCardService giftCardService)
        {
            _giftCardService = giftCardService;
            Customer = customer;
            Order = order;
        }

        /// <summary>
        /// Applies the discount behind a discount reward to the order. If the discount needs
        /// approval, a privileged-discount permission check must pass and supplies the approving
        /// employee id; otherwise -1 is passed. A nonzero result from the client counts as success,
        /// while a ClientException is shown to the user and reported as false.
        /// </summary>
        private bool ApplyDiscount(LoyaltyAward award, DiscountReward discountReward)
        {
            var client = PosWindowsClient.ClientInterface;
            var discount = client.Discounts.GetById(discountReward.DiscountId);
            int employeeId = -1;

            if (discount.ApprovalNeeded)
            {
                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.PrivilegedDiscount, out employeeId) != CheckForPermissionResult.Pass)
                {
                    return false;
                }
            }

            try
            {
                // The discount amount is the award's DiscountRemaining, and the award id is passed
                // so the discount is linked to this redemption with source LoyaltyAward.
                var discountResult =
                    client.ApplyDiscount(this.Order.Id, discountReward.DiscountId,
                        award.DiscountRemaining, 0.0m, new IdList(), string.Empty, this.Customer.Id, employeeId, 0, award.Id,
                        Pos.State.Ordering.DiscountSource.LoyaltyAward, string.Empty);

                return discountResult != 0;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The exit checks run in order: a non-Syrator provider, an unverified email when
        /// verification is required, a refund order, and no data-center connection together with an
        /// unhealthy heartbeat. Once none of these apply, awards are split by PromptForRedemption,
        /// then prompted for, then applied one at a time.
        /// </summary>
        internal void Execute()
        {
            var client = PosWindowsClient.ClientInterface;
            var syratorLoyaltyOptions = (client.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions);
            if (syratorLoyaltyOptions == null)
                return;

            if (syratorLoyaltyOptions.RequireEmailVerification && Customer.EmailAddressVerified == false)
                return;

            if (Order.Refund)
                return;

            // When there is no data-center connection, Execute stops only if a heartbeat service
            // is registered and reports itself unhealthy. If GetService returns null, the
            // comparison null == false is false and the flow continues.
            if (!PosWindowsClient.Instance.PrimaryConnection.IsConnectedToDataCenter)
            {
                var heartbeatService = Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>();
                if (heartbeatService?.IsHealthy == false)
                    return;
            }

            var allApplicableAwards = GetApplicableAwards();
            if (allApplicableAwards.Count == 0)
                return;

            // Awards whose reward has PromptForRedemption turned off become automatic; the rest
            // are optional and left to the subclass's prompt.
            var autoAppliedAwards = new List<LoyaltyAward>();
            var optionalAwards = new List<LoyaltyAward>();
            foreach (var applicableAward in allApplicableAwards)
            {
                var reward = client.LoyaltyRewards.GetById(applicableAward.RewardId);

                if (!reward.PromptForRedemption)
                {
                    autoAppliedAwards.Add(applicableAward);
                }
                else
                {
                    optionalAwards.Add(applicableAward);
                }
            }

            var acceptedAwardsToApply = new List<LoyaltyAward>();
            acceptedAwardsToApply.AddRange(PromptForAwardsToApply(autoAppliedAwards, optionalAwards));

            if (acceptedAwardsToApply.Count == 0)
                return;

            // Counts successful notifications per reward name, so two awards of the same reward
            // produce a single line reading "2 - " followed by the name.
            var messageBoxNotificationList = new Dictionary<string, int>();

            foreach (var award in acceptedAwardsToApply)
            {
                var reward = client.LoyaltyRewards.GetById(award.RewardId);
                if (reward == null)
                    continue;
                bool isCreditSuccessful = false;
                var shouldShowNotification = false;

                switch (reward.Type)
                {
                    case RewardType.Discount:
                        if (ApplyDiscount(award, reward as DiscountReward) == false)
                        {
                            continue;
                        }

                        shouldShowNotification = true;
                        break;
                    case RewardType.GiftCard:
                        isCreditSuccessful = ReloadOrCreateGiftCard(reward as AddValueReward);
                        shouldShowNotification = isCreditSuccessful;
                        break;
                    case RewardType.FreeItem:
                        isCreditSuccessful = true;
                        shouldShowNotification = true;
                        break;
                    default:
                        // An unsupported reward type throws here, after any earlier awards in the
                        // list have already been applied.
                        throw new NotSupportedException($"Reward type {reward.Type} is not supported for redemption");
                }

                // Only gift card and free item awards whose credit succeeded set
                // isCreditSuccessful and are redeemed here. Discounts leave it false and count as
                // successful without this call, because ApplyDiscount already passed the award id.
                // A failed gift card credit is not redeemed either, and its shouldShowNotification
                // is false, so it is not reported.
                var success =
                    !isCreditSuccessful ||
                    RedeemLoyaltyAwardOrWarnUser(
                        award.Id,
                        client.LocationId,
                        new OrderLoyaltyActivity(Order),
                        client.CurrentEmployeeId);

                if (success && reward.ShowMessageBoxNotification && shouldShowNotification)
                {
                    if (messageBoxNotificationList.ContainsKey(reward.Name))
                    {
                        messageBoxNotificationList[reward.Name]++;
                    }
                    else
                    {
                        messageBoxNotificationList[reward.Name] = 1;
                    }
                }
            }

            if (messageBoxNotificationList.Count > 0)
            {
                // A null title becomes empty, and each entry is appended after the title text
                // followed by a line break.
                var sb = new StringBuilder(UserMessages.AppliedLoyaltyRewardsTitle ?? "");
                foreach (var kvp in messageBoxNotificationList)
                {
                    sb.AppendLine($"{kvp.Value} - {kvp.Key}");
                }

                PosClientMessageBox.Show(sb.ToString());
            }
        }

        /// <summary>
        /// Fetches the customer's awards from the client and filters them. On a ClientException the
        /// message is shown and an empty array is returned, so callers see no awards instead of an
        /// error.
        /// </summary>
        protected IEnumerable<LoyaltyAward> GetLoyaltyAwards()
        {
            try
            {
                return
                    GetOnlyAvailableForRedemption(
                        PosWindowsClient.ClientInterface.GetLoyaltyAwards(this.Customer.Id, false));
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);

                return new LoyaltyAward[] {};
            }
        }

        /// <summary>
        /// Keeps the awards that are available and have no pending redemption. Awards with an
        /// expiration date come first, soonest first, and those with DateTime.MinValue come last.
        /// The result is deferred, so the filter runs when it is enumerated.
        /// </summary>
        protected IEnumerable<LoyaltyAward> GetOnlyAvailableForRedemption(IEnumerable<LoyaltyAward> awards)
        {
            return awards
                .Where(IsAwardAvailableAndRedemptionNotPending)
                .OrderBy(i => i.ExpirationDate == DateTime.MinValue)
                .ThenBy(i => i.ExpirationDate);
        }

        /// <summary>
        /// Looks up the award's plan and asks the client whether the award can be used for this
        /// customer, order and terminal type, before checking for a pending redemption.
        /// </summary>
        private bool IsAwardAvailableAndRedemptionNotPending(LoyaltyAward award)
        {
            var client = PosWindowsClient.ClientInterface;
            var plan = client.LoyaltyPlans.GetById(award.PlanId);

            if (!client.IsAwardAvailable(this.Customer, plan, award, this.Order, PosWindowsClient.Instance.TerminalType))
            {
                return false;
            }

            //check if award is pending redemption for customer in current order
            if (Pos.State.LoyaltyHelper.IsAwardRedemptionPending(award.Id, this.Customer.Id, client, this.Order.Id))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the client's redemption result. A ClientException is shown and reported as
        /// false, which only stops this award from being counted in the notification.
        /// </summary>
        private bool RedeemLoyaltyAwardOrWarnUser(int awardId, Guid locationId,
            Pos.Loyalty.OrderLoyaltyActivity orderLoyaltyActivity, int employeeId)
        {
            try
            {
                var success =
                    PosWindowsClient.ClientInterface.RedeemLoyaltyAward(awardId, locationId,
                        orderLoyaltyActivity, employeeId);
                return success;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Credits the reward amount to a gift card keyed by the customer's account number. Reload
        /// is tried first, and Issue is called only when Reload returns null. If there is no gift
        /// card service, both calls give null and the result is false. An unconfigured processor
        /// during Reload shows a message and returns false.
        /// </summary>
        private bool ReloadOrCreateGiftCard(AddValueReward addValueReward)
        {
            var giftCard = new GiftCard(this.Customer.AccountNumber, string.Empty, string.Empty, string.Empty);

            GiftCardResult giftCardResult;
            try
            {
                giftCardResult = _giftCardService?.Reload(giftCard, addValueReward.Amount, this.Order, true);
            }
            catch (Pos.Exceptions.GiftProcessorNotConfiguredException)
            {
                PosClientMessageBox.Show(UserMessages.GiftCardProcessorNotConfigured);
                return false;
            }

            return giftCardResult != null || _giftCardService?.Issue(giftCard, addValueReward.Amount, this.Order, true) != null;
        }

        protected abstract List<LoyaltyAward> GetApplicableAwards();

        protected abstract List<LoyaltyAward> PromptForAwardsToApply(
            List<LoyaltyAward> autoAppliedAwards = null, List<LoyaltyAward> optionalAwards = null);
    }
}
