/*
 * Checks LevelUp external payment settings, where a merchant token and URL are required. An
 * optional discount id must resolve, through the validation context, to a discount that is not
 * deleted and is active. That discount must also be a comp, require an entered amount, be a
 * loyalty discount and apply to the whole order. Each failed rule adds its own error, so several
 * can be reported together.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class LevelUpExternalPaymentOptionsValidator : NodeSettingsValidator
    {
        public LevelUpExternalPaymentOptionsValidator(IValidationContext context)
            : base(context)
        {
        }

        protected override void ValidateCore()
        {
            LevelUpExternalPaymentOptions levelUpExternalPaymentOptions = (LevelUpExternalPaymentOptions)Target;

            if (string.IsNullOrEmpty(levelUpExternalPaymentOptions.MerchantToken))
            {
                AddSimpleValidationMessage(ValidationMessages.LevelUpExternalOptionsMerchantTokenRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(levelUpExternalPaymentOptions.Url))
            {
                AddSimpleValidationMessage(ValidationMessages.LevelUpExternalOptionsUrlRequired, ValidationMessageSeverity.Error);
            }

            // Without a discount id none of the discount rules apply.
            if (levelUpExternalPaymentOptions.DiscountId != null)
            {
                // Looks up the id in the node's Discounts collection; null means no discount with
                // that key exists.
                Discount discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, levelUpExternalPaymentOptions.DiscountId.Value);
                if (discount == null)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountNotFound, ValidationMessageSeverity.Error);
                    // Returning here skips the property checks below, which would otherwise
                    // dereference the null discount. An unknown id therefore yields
                    // DiscountNotFound and none of the discount property errors.
                    return;
                }

                // A deleted discount is still checked further, so a discount that is both deleted
                // and inactive reports both problems.
                if (discount.IsDeleted)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountIsDeleted, ValidationMessageSeverity.Error);
                }

                if (!discount.IsActive)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountNotActive, ValidationMessageSeverity.Error);
                }

                if (discount.Type != DiscountType.Comp)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountMustBeComp, ValidationMessageSeverity.Error);
                }

                if (!discount.MustEnterAmount)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountMustBeMustEnterAmount, ValidationMessageSeverity.Error);
                }

                if (!discount.IsLoyaltyDiscount)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountMustBeLoyaltyDiscount, ValidationMessageSeverity.Error);
                }

                if (discount.Granularity != DiscountGranularity.Order)
                {
                    AddSimpleValidationMessage(ValidationMessages.DiscountMustBeForOrder, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
