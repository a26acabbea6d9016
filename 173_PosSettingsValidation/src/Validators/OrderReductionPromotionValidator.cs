/*
 * Checks order reduction promotions. It first runs the shared item-group-restricted promotion
 * checks of the base class, then rejects a promotion that may span multiple seats unless it is
 * applied automatically.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using Pos.Settings.Validation.Messages;

    #endregion

    public class OrderReductionPromotionValidator : ItemGroupRestrictedPromotionValidator<OrderReductionPromotion>
    {
        #region Constructors

        public OrderReductionPromotionValidator(ValidationContext validationContext)
               : base(validationContext, false)
        {
        }

        #endregion

        #region Methods

        protected override void ValidateCore()
        {
            // The base checks run first, so their messages come before the seat-spanning message.
            base.ValidateCore();

            // Only the pairing of manual apply with seat spanning is rejected. Automatic
            // promotions may span seats.
            if (!Promotion.AutomaticallyApply && Promotion.CanSpanMultipleSeats)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionCanSpanMultipleSeatsInvalid, ValidationMessageSeverity.Error);
            }
        }

        #endregion
    }
}
