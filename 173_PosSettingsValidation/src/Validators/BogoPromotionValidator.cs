/*
 * Checks a buy-one-get-one promotion: it runs the item-restricted promotion checks first, then
 * adds errors for promotion flag combinations that this kind of promotion does not allow.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class BogoPromotionValidator : ItemRestrictedPromotionValidator<BogoPromotion>
    {
        #region Constructors, Properties, Indexers, Public Methods and Operators

        public BogoPromotionValidator(ValidationContext validationContext) : base(validationContext, true) { }

        #endregion Constructors, Properties, Indexers, Public Methods and Operators

        #region Private Members

        private BogoPromotion BogoPromotion { get { return Target as BogoPromotion; } }

        #endregion Private Members

        #region Protected Members

        protected override void ValidateCore()
        {
            // The base checks run first, so their messages come before the BOGO-specific ones.
            base.ValidateCore();

            // Spanning multiple seats is allowed only for promotions that apply automatically.
            if (!Promotion.AutomaticallyApply && Promotion.CanSpanMultipleSeats)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionCanSpanMultipleSeatsInvalid, ValidationMessageSeverity.Error);
            }

            if (!Promotion.Qualify)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionQualifyMustBeEnabled, ValidationMessageSeverity.Error);
            }

            // Every entry in Qualifications is counted, so one entry is enough to pass.
            if (Promotion.Qualifications.Count == 0)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionQualificationsMustNotBeZero, ValidationMessageSeverity.Error);
            }
        }

        #endregion Protected Members
    }
}
