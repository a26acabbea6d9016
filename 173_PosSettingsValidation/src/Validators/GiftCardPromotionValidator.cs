/*
 * Validates a GiftCardPromotion by first running the base item-restricted promotion checks, then
 * adding an error when the promotion may span multiple seats but is not applied automatically.
 */
using Pos.Settings.Translation;
using Pos.Settings.Validation.Messages;
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Validators
{
    public class GiftCardPromotionValidator : ItemRestrictedPromotionValidator<GiftCardPromotion>
    {
        public GiftCardPromotionValidator(ValidationContext validationContext) : 
            base(validationContext, true)
        {
        }

        protected override void ValidateCore()
        {
            base.ValidateCore();

            // Spanning multiple seats is accepted only together with automatic application.
            if (!Promotion.AutomaticallyApply && Promotion.CanSpanMultipleSeats)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionCanSpanMultipleSeatsInvalid, ValidationMessageSeverity.Error);
            }
        }
    }
}
