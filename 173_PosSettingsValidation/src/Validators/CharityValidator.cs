/*
 * Validates a charity. It checks that the item ids in Items are known, that the percent is not
 * zero when items are present, and, when round-up is on, the configuration of the non-revenue
 * item. That item must exist and be marked non-revenue. It must not be used by another live
 * charity. It must not be taxed through its revenue center or directly, must not carry an active
 * discount or active item-restricted promotion, and must have a zero price. All three checks in
 * ValidateCore run; none of them stops the others.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using Pos.Utilities;

namespace Pos.Settings.Validation.Validators
{
    public class CharityValidator : NodeSettingsValidator
    {
        public CharityValidator(IValidationContext validationContext) : base(validationContext) { }

        protected override void ValidateCore()
        {
            ValidateChildCollection(Charity.Items, i => i.ItemId, ns => ns.Items, "ItemId", DataType.Item);
            ValidateCharityPercent();
            ValidateRoundUp();
        }

        private void ValidateCharityPercent()
        {
            // The percent is compared exactly with zero. A charity with no items may have a zero
            // percent.
            if(Charity.Items.Count > 0 && Charity.Percent == 0.00m)
            {
                AddSimpleValidationMessage(ValidationMessages.CharityWithItemsPercentZero, ValidationMessageSeverity.Error);
            }
        }

        private Charity Charity { get { return Target as Charity; } }

        /// <summary>
        /// This reads every charity in the node settings, not just the target, so the duplicate
        /// check can see the other charities.
        /// </summary>
        private List<Charity> Charities { get { return ValidationContext.NodeSettings.Charities; } }

        private void ValidateRoundUp()
        {
            if(Charity.RoundUp)
            {
                // Zero means no item was chosen, and the remaining checks are skipped because they
                // need an item.
                if(Charity.NonRevenueItemId == 0)
                {
                    AddSimpleValidationMessage(ValidationMessages.NonRevenueItemsRequired, ValidationMessageSeverity.Error);
                    return;
                }

                Item nonRevenueItem = ValidationContext.GetKeyedSettingsObject(i => i.Items, Charity.NonRevenueItemId);

                if(nonRevenueItem == null)
                {
                    AddIdNotFoundError(Charity.NonRevenueItemId, "NonRevenueItemId", DataType.Item);
                    // The later checks read the item's fields, so a missing item ends the round-up
                    // checks.
                    return;
                }

                RevenueCenter revenueCenter = ValidationContext.GetKeyedSettingsObject(i => i.RevenueCenters, nonRevenueItem.RevenueCenterId);

                // A missing revenue center is reported, but checking continues. The revenue center
                // tax test below guards against null.
                if(revenueCenter == null)
                {
                    AddSimpleValidationMessage(string.Format(ValidationMessages.RevenueCenterDoesNotExist, nonRevenueItem.RevenueCenterId), ValidationMessageSeverity.Error);
                }

                if(!nonRevenueItem.NonRevenueItem)
                {
                    AddSimpleValidationMessage(ValidationMessages.NonRevenueItemsRequired, ValidationMessageSeverity.Error);
                }

                // The target itself is excluded by Id. If charities 1 and 2 both round up to item
                // 7, validating either one reports the duplicate.
                if(Charities.Exists(i => !i.IsDeleted && i.NonRevenueItemId == Charity.NonRevenueItemId && i.Id != Charity.Id))
                {
                    AddSimpleValidationMessage(string.Format(ValidationMessages.CharityDuplicateRoundUpItemId, nonRevenueItem.Name), ValidationMessageSeverity.Error);
                }

                // A tax counts only if it exists and has a non-zero amount or minimum amount. Tax
                // ids that are not found, and taxes with both values at zero, are ignored.
                if(revenueCenter != null && revenueCenter.Taxes.Any(obj =>
                {
                    Tax tax = ValidationContext.GetKeyedSettingsObject(i => i.Taxes, obj.TaxId);

                    return tax != null && (tax.Amount != 0m || tax.MinimumAmount != 0m);
                }))
                {
                    AddSimpleValidationMessage(ValidationMessages.ItemShouldNotBelongToRevenueCenterWithTax, ValidationMessageSeverity.Error);
                }

                if (nonRevenueItem.Taxes.Any(obj =>
                {
                    Tax tax = ValidationContext.GetKeyedSettingsObject(i => i.Taxes, obj.TaxId);

                    return tax != null && (tax.Amount != 0m || tax.MinimumAmount != 0m);
                }))
                {
                    AddSimpleValidationMessage(ValidationMessages.ItemShouldNotHaveAnyTax, ValidationMessageSeverity.Error);
                }

                // The discount applied to the item is flagged only when it exists and is active.
                if (nonRevenueItem.DiscountId != null && ValidationContext.GetKeyedSettingsObject(i => i.Discounts, nonRevenueItem.DiscountId.Value)?.IsActive == true)
                {
                    AddSimpleValidationMessage(ValidationMessages.ItemShouldNotHaveAnyDiscount, ValidationMessageSeverity.Error);
                }

                // Only promotions that are not deleted, are active and are item-restricted are
                // considered.
                var promotions = ValidationContext.NodeSettings.Promotions.WhereNotDeleted()
                    .Where(obj => obj.IsActive && obj is ItemRestrictedPromotion)
                    .Select(obj => obj as ItemRestrictedPromotion);

                foreach (var promotion in promotions)
                {
                    bool isPromotionAssignedToItem = false;

                    // The item group route is used only when the promotion names a group and the
                    // node has item groups. Either group membership or a direct entry in
                    // DiscountedItemIds counts as an assignment.
                    if (promotion.DiscountedItemGroupId != 0 && ValidationContext.NodeSettings.ItemGroups != null && ValidationContext.NodeSettings.ItemGroups.Count > 0)
                    {
                        var itemGroup = ValidationContext.GetKeyedSettingsObject(i => i.ItemGroups, promotion.DiscountedItemGroupId);

                        if (itemGroup != null)
                        {
                            isPromotionAssignedToItem = itemGroup.Items.Any(obj => obj.ItemId == nonRevenueItem.Id);
                        }
                    }

                    isPromotionAssignedToItem |= promotion.DiscountedItemIds.Any(obj => obj.ItemId == nonRevenueItem.Id);

                    if (isPromotionAssignedToItem)
                    {
                        AddSimpleValidationMessage(ValidationMessages.ItemShouldNotHaveAnyPromotion, ValidationMessageSeverity.Error);
                        // The loop stops at the first match, so at most one promotion error is
                        // added however many promotions match.
                        break;
                    }
                }

                // The price must be exactly zero.
                if (nonRevenueItem.Price != 0.0M)
                {
                    AddSimpleValidationMessage(ValidationMessages.PriceShouldBeZero, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
