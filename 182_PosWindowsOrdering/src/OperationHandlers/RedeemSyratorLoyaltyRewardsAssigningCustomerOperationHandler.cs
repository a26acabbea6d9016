/*
 * Gathers a customer's redeemable Syrator loyalty awards when the customer is attached to an
 * order, and lets the cashier choose which ones to apply. GetApplicableAwards filters the base
 * class's award list by reward and discount validity. The base Execute then splits the result into
 * automatic and optional awards and passes both lists to PromptForAwardsToApply. That method uses
 * the Syrator provider options to choose between a single multi-select dialog and a sequence of
 * yes/no prompts. The list it returns is what the base class applies and redeems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Pos.Client;
using Pos.Common;
using Pos.Historical;
using Pos.Loyalty;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Service;
using Syrator.Services;

namespace Pos.Windows.Ordering.OperationHandlers
{
    /// <summary>
    /// Encapsulates the user interaction to redeem Syrator loyalty rewards
    /// including having a customer assigned to an order
    /// </summary>
    internal class RedeemSyratorLoyaltyRewardsAssigningCustomerOperationHandler : RedeemSyratorLoyaltyRewardsOperationHandler
    {
        internal RedeemSyratorLoyaltyRewardsAssigningCustomerOperationHandler(Customer customer, Pos.State.Order order,
            Payment.Common.IGiftCardService giftCardService)
            : base(customer, order, giftCardService)
        {
        }

        /// <summary>
        /// Keeps each award whose reward lookup succeeds and drops any award whose reward is null.
        /// Discount rewards are kept only if their discount is valid for the business date, its day
        /// of week and the location's current time. Other reward types pass with no further checks.
        /// </summary>
        protected override List<LoyaltyAward> GetApplicableAwards()
        {
            var client = PosWindowsClient.ClientInterface;

            var allApplicableAwards = new List<LoyaltyAward>();
            foreach (var award in GetLoyaltyAwards())
            {
                var reward = client.LoyaltyRewards.GetById(award.RewardId);

                if (reward != null)
                {
                    DiscountReward discountReward = reward as DiscountReward;
                    if (discountReward != null)
                    {
                        var discount = client.Discounts.GetById(discountReward.DiscountId);
                        if (!DiscountHelper.IsDateValidForDiscount(discount, client.BusinessDate) ||
                            !DiscountHelper.IsDayValidForDiscount(discount, client.BusinessDate) ||
                            !DiscountHelper.IsTimeValidForDiscount(discount, client.Options.Location.GetCurrentTime()))
                        {
                            continue;
                        }
                    }

                    allApplicableAwards.Add(award);
                }
            }

            return allApplicableAwards;
        }

        protected override List<LoyaltyAward> PromptForAwardsToApply(List<LoyaltyAward> autoAppliedAwards = null,
            List<LoyaltyAward> optionalAwards = null)
        {
            var syratorLoyaltyOptions = (PosWindowsClient.ClientInterface.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions);

            // Provider options are assumed to be SyratorLoyaltyOptions here; Execute returns early
            // when they are not, before this is reached.
            if (syratorLoyaltyOptions.UseMultiRewardSelectionDialog)
            {
                return PromptMultiselect(autoAppliedAwards, optionalAwards);
            }
            else
            {
                return PromptOneByOne(autoAppliedAwards, optionalAwards);
            }
        }

        /// <summary>
        /// Builds one button list with the automatic awards first, labelled with the reward's
        /// configured name, followed by the optional awards, labelled with the award's RewardName.
        /// Within each group, awards that have an expiration date come before undated ones, because
        /// false sorts before true. Dated awards are ordered by soonest expiry, then by name.
        /// Returns an empty list when there is nothing to show or the dialog is cancelled.
        /// </summary>
        private List<LoyaltyAward> PromptMultiselect(List<LoyaltyAward> autoAppliedAwards = null,
            List<LoyaltyAward> optionalAwards = null)
        {
            var allRewards = PosWindowsClient.ClientInterface.LoyaltyRewards;
            var items = new List<ButtonChoice>();
            var style = ButtonChooser.ButtonDialogStyle.SelectedFirst;

            if (autoAppliedAwards != null && autoAppliedAwards.Count > 0)
            {
                items.AddRange(autoAppliedAwards
                    .OrderBy(x => x.ExpirationDate == default(DateTime))
                    .ThenBy(x => x.ExpirationDate)
                    .ThenBy(x => x.RewardName)
                    .Select(x => new ButtonChoice(allRewards.GetById(x.RewardId).Name, x, null, true, true, true)));
            }

            if (optionalAwards != null && optionalAwards.Count > 0)
            {
                items.AddRange(optionalAwards
                    .OrderBy(x => x.ExpirationDate == default(DateTime))
                    .ThenBy(x => x.ExpirationDate)
                    .ThenBy(x => x.RewardName)
                    .Select(x => new ButtonChoice(x.RewardName, x, null, true, false, false)));
                // Any optional award switches the dialog ordering from SelectedFirst to AlphaSort.
                style = ButtonChooser.ButtonDialogStyle.AlphaSort;
            }

            if (items.Count == 0)
            {
                return new List<LoyaltyAward>();
            }

            var dialog = new ButtonChooserDlg(UserMessages.SelectLoyaltyAwards, style, items)
            {
                AllowMultipleSelection = true
            };

            if (dialog.Show() == false)
            {
                return new List<LoyaltyAward>();
            }

            // Only the selected entries are returned. Unlike PromptOneByOne, automatic awards are
            // not added separately here.
            return dialog.SelectedItems.Cast<LoyaltyAward>().ToList();
        }

        /// <summary>
        /// When PromptToRedeemRewards is set, answering No to the general question returns an empty
        /// list, so even the automatic awards are not applied. Otherwise every automatic award is
        /// accepted without asking, and each optional award gets its own yes/no prompt.
        /// </summary>
        private List<LoyaltyAward> PromptOneByOne(List<LoyaltyAward> autoAppliedAwards = null,
            List<LoyaltyAward> optionalAwards = null)
        {
            var acceptedRewards = new List<LoyaltyAward>();

            var syratorLoyaltyOptions = (PosWindowsClient.ClientInterface.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions);
            if (syratorLoyaltyOptions.PromptToRedeemRewards)
            {
                var answer = PosClientMessageBox.Show(UserMessages.PromptToRedeemRewardsNow, MessageBoxButtonType.YesNo,
                    MessageBoxIconType.Alert);

                if (answer == MessageBoxResult.No)
                {
                    return acceptedRewards;
                }
            }

            if (autoAppliedAwards != null)
            {
                acceptedRewards.AddRange(autoAppliedAwards);
            }

            var client = PosWindowsClient.ClientInterface;
            if (optionalAwards != null)
            {
                // Holds the ids of rewards the user declined, so later awards of the same reward
                // are skipped without asking. Accepting an award does not add to this set, so each
                // further award of an accepted reward is asked about again. Example: for three
                // awards of one reward answered Yes then No, the first is accepted, the second is
                // declined and the third is never shown.
                var alreadyAskedRewardIds = new HashSet<int>();
                foreach (var award in optionalAwards)
                {
                    var reward = client.LoyaltyRewards.GetById(award.RewardId);

                    if (reward != null && !alreadyAskedRewardIds.Contains(reward.Id))
                    {
                        // The reward's own prompt text is used when present. The default message
                        // naming the award is used only when that text is null or empty. Either
                        // text is then passed through the reward's FormatText with the customer
                        // name, validity dates and reward time.
                        string promptForRedemptionText = reward.PromptForRedemptionText;
                        if (string.IsNullOrEmpty(promptForRedemptionText))
                        {
                            promptForRedemptionText = string.Format(UserMessages.PromptToRedeemRewardNow, award.RewardName);
                        }

                        promptForRedemptionText = reward.FormatText(promptForRedemptionText, this.Customer.FullName,
                            award.ValidFromDate, award.ExpirationDate, award.RewardTime);

                        if (PosClientMessageBox.Show(promptForRedemptionText, MessageBoxButtonType.YesNo,
                            MessageBoxIconType.Alert) == MessageBoxResult.No)
                        {
                            alreadyAskedRewardIds.Add(award.RewardId);
                        }
                        else
                        {
                            acceptedRewards.Add(award);
                        }
                    }
                }
            }

            return acceptedRewards;
        }
    }
}
