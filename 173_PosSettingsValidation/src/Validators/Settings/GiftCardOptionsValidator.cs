/*
 * Rejects gift card options whose IssueReloadManualGiftCardMaximum is negative. Zero and positive
 * values pass, so the error appears only below zero.
 */
using JetBrains.Annotations;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators.Settings
{
    public class GiftCardOptionsValidator : NodeSettingsValidator
    {
        private GiftCardOptions GiftCardOptions
        {
            get { return Target as GiftCardOptions; }
        }

        public GiftCardOptionsValidator(ValidationContext validationContext) : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            if (GiftCardOptions.IssueReloadManualGiftCardMaximum < 0)
            {
                // This overload takes no target object, unlike the calls in the other validators
                // that pass the node explicitly.
                AddSimpleValidationMessage(ValidationMessages.IssueReloadManualGiftCardMaximumShouldBeGreaterThanZero, ValidationMessageSeverity.Error);
            }
        }
    }
}
