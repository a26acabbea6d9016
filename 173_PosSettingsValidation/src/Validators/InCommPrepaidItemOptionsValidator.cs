/*
 * Requires four InComm prepaid item settings: access id, private access key, retailer name and
 * store id. It adds a separate error for each one that is null or empty, so all gaps show in one
 * pass.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class InCommPrepaidItemOptionsValidator : NodeSettingsValidator
    {
        public InCommPrepaidItemOptionsValidator(ValidationContext context)
            : base(context)
        {
        }

        protected override void ValidateCore()
        {
            // The cast throws if Target is not InCommPrepaidItemOptions, so this validator is
            // built for that node type only.
            InCommPrepaidItemOptions inCommPrepaidItemOptions = (InCommPrepaidItemOptions)Target;
            // Whitespace-only values count as present because IsNullOrEmpty is used.
            if (string.IsNullOrEmpty(inCommPrepaidItemOptions.AccessId))
            {
                AddSimpleValidationMessage(ValidationMessages.InCommOptionsAccessIDRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(inCommPrepaidItemOptions.PrivateAccessKey))
            {
                AddSimpleValidationMessage(ValidationMessages.InCommOptionsPrivateAccessKeyRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(inCommPrepaidItemOptions.RetailerName))
            {
                AddSimpleValidationMessage(ValidationMessages.InCommOptionsRetailerNameRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(inCommPrepaidItemOptions.StoreId))
            {
                AddSimpleValidationMessage(ValidationMessages.InCommOptionsStoreIdRequired, ValidationMessageSeverity.Error);
            }
        }
    }
}
