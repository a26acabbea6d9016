/*
 * Checks a DrameMex gift settings node for five identifier strings. It records an error for each
 * one that is null or empty, through the base validator's AddSimpleValidationMessage.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// Requires each of the five DrameMex gift identifiers; each missing one adds its own error,
    /// so all gaps are reported in one pass.
    /// </summary>
    public class DrameMexGiftOptionsValidator : NodeSettingsValidator
    {
        public DrameMexGiftOptionsValidator(IValidationContext context)
            : base(context)
        {
        }

        protected override void ValidateCore()
        {
            // The direct cast throws InvalidCastException if Target is any other type, so this
            // validator can only run against DrameMexGiftOptions nodes.
            DrameMexGiftOptions drameMexGiftOptions = (DrameMexGiftOptions)Target;
            // IsNullOrEmpty is used rather than IsNullOrWhiteSpace, so an identifier made only of
            // spaces passes these checks, and the same holds for the four checks below.
            if (string.IsNullOrEmpty(drameMexGiftOptions.ApplicationId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsApplicationIdRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(drameMexGiftOptions.DatawireId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsDatawireIdRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(drameMexGiftOptions.MerchantId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsMerchantIdRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(drameMexGiftOptions.ServiceId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsServiceIdRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(drameMexGiftOptions.TerminalId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsTerminalIdRequired, ValidationMessageSeverity.Error);
            }
        }
    }
}
