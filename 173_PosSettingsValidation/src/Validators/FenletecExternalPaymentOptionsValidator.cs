using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class FenletecExternalPaymentOptionsValidator : NodeSettingsValidator
    {
        public FenletecExternalPaymentOptionsValidator(IValidationContext context)
            : base(context)
        {
        }

        protected override void ValidateCore()
        {
            var options = ValidationContext.NodeSettings?.Options; 
            // Choosing the Fenletec external payment processor requires Fenletec as the loyalty
            // provider too; a missing loyalty section also counts as a mismatch.
            if (options != null && options.Payment?.ExternalPayment?.Processor == ExternalPaymentProcessor.FenletecProvider
                                && options?.Loyalty?.Provider != LoyaltyProvider.Fenletec)
            {
                AddSimpleValidationMessage(ValidationMessages.FenletecLoyaltyProviderRequired, ValidationMessageSeverity.Error);
            }
                
        }
    }
}
