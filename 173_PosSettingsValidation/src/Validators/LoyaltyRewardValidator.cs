/*
 * Checks a loyalty reward. An optional eligible location must be among the context's location ids,
 * and discount and promotion rewards must reference an existing setting of that kind. Inactive
 * targets raise warnings, while a missing target is an error and stops further checks on it. Other
 * reward types get only the location check.
 */
namespace Pos.Settings.Validation.Validators
{
    using System;
    using System.Linq;
    using Pos.Settings;
    using Pos.Settings.Typing;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    ///     This type encapsulate validation rules for the <see cref="Pos.Settings.LoyaltyReward"/> type.
    /// </summary>
    internal class LoyaltyRewardValidator : NodeSettingsValidator
    {
        /// <summary>
        ///     Gets the <see cref="LoyaltyReward"/> that is being validated.
        /// </summary>
        private LoyaltyReward LoyaltyReward => Target as LoyaltyReward;

        /// <summary>
        ///     Initialize a new instance of the <see cref="LoyaltyRewardValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public LoyaltyRewardValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            if (LoyaltyReward.EligibleLocationId != null)
            {
                // Null and Guid.Empty both mean no location and are skipped. Any other value not
                // found in LocationIds is reported, including every such value when LocationIds is
                // empty, because All is then true.
                if (LoyaltyReward.EligibleLocationId.Value != Guid.Empty &&
                    ValidationContext.LocationIds.All(x => x != LoyaltyReward.EligibleLocationId.Value))
                {
                    AddIdNotFoundError(LoyaltyReward.EligibleLocationId, nameof(LoyaltyReward.EligibleLocationId), DataType.Location);
                }
            }
            // The cast in each case relies on Type matching the runtime class of the reward.
            switch (LoyaltyReward.Type)
            {
                case LoyaltyRewardType.Discount:
                    ValidateDiscountReward((DiscountReward)LoyaltyReward);
                    break;
                case LoyaltyRewardType.Promotion:
                    ValidatePromotionReward((PromotionReward)LoyaltyReward);
                    break;
            }
        }

        private void ValidateDiscountReward(DiscountReward discountReward)
        {
            var discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, discountReward.DiscountId);
            if (discount == null)
            {
                AddIdNotFoundError(discountReward.DiscountId, nameof(discountReward.DiscountId), DataType.Discount);
                // Returning here skips the active and granularity checks, which need the resolved
                // discount.
                return;
            }

            if (!discount.IsActive)
            {
                AddSimpleValidationMessage(MessageUtilities.GetSettingIsInactiveMessage(discount, DataType.Discount), ValidationMessageSeverity.Warning);
            }

            // An item-level discount is an error rather than a warning, since the message states
            // that loyalty applies only order-level discounts automatically.
            if (discount.Granularity == DiscountGranularity.Item)
            {
                AddSimpleValidationMessage($"The {MessageUtilities.FormatSubjectObject(discount, DataType.Discount)} is an item-level discount; only order-level discounts can be automatically applied by loyalty", ValidationMessageSeverity.Error);
            }
        }

        private void ValidatePromotionReward(PromotionReward promotionReward)
        {
            var promotion = ValidationContext.GetKeyedSettingsObject<Promotion>(i => i.Promotions, promotionReward.PromotionId);
            if (promotion == null)
            {
                AddIdNotFoundError(promotionReward.PromotionId, nameof(promotionReward.PromotionId), DataType.Promotion);
                // As with discounts, a missing promotion ends the check; an inactive one is only a
                // warning.
                return;
            }

            if (!promotion.IsActive)
            {
                AddSimpleValidationMessage(MessageUtilities.GetSettingIsInactiveMessage(promotion, DataType.Promotion), ValidationMessageSeverity.Warning);
            }
        }
    }
}
