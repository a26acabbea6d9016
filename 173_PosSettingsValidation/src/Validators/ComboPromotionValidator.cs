/*
 * Checks a combo promotion after the base promotion checks. Spanning multiple seats requires
 * automatic application, and the combo must have at least one component that is not deleted.
 */
using Pos.Settings.Validation.Messages;
using System.Linq;

namespace Pos.Settings.Validation.Validators
{
    public class ComboPromotionValidator : PromotionValidator<ComboPromotion>
    {
        #region Constructors, Properties, Indexers, Public Methods and Operators

        public ComboPromotionValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion Constructors, Properties, Indexers, Public Methods and Operators

        #region Protected Members

        protected override void ValidateCore()
        {
            base.ValidateCore();

            if (!Promotion.AutomaticallyApply && Promotion.CanSpanMultipleSeats)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionCanSpanMultipleSeatsInvalid, ValidationMessageSeverity.Error);
            }

            // Components marked deleted don't count, so a combo whose components are all deleted
            // still gets the error.
            if (!Promotion.Components.WhereNotDeleted().Any())
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionNoComboComponents, ValidationMessageSeverity.Error);
            }
        }

        #endregion Protected Members
    }
}
