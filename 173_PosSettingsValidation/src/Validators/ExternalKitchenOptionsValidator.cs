/*
 * Checks external kitchen settings only when the connection type is Tcp, requiring an IP address
 * and a nonzero port; other types produce no messages.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// External kitchen options validator.
    /// </summary>
    internal class ExternalKitchenOptionsValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Uses as, so a Target of another type gives null and the first access in ValidateCore
        /// throws.
        /// </summary>
        private ExternalKitchenOptions Options { get { return Target as ExternalKitchenOptions; } }
        public ExternalKitchenOptionsValidator(ValidationContext validationContext) : base(validationContext)
        { }
        /// <inheritdoc/>
        protected override void ValidateCore()
        {
            if (Options.Type == ExternalKitchenType.Tcp)
            {
                if (string.IsNullOrWhiteSpace(Options.IPAddress))
                {
                    AddSimpleValidationMessage(ValidationMessages.TcpIPAddressRequired, ValidationMessageSeverity.Error);
                }

                // A null port reads as 0 here, so an unset port and an explicit 0 are both
                // reported as missing.
                if (Options.Port.GetValueOrDefault() == 0)
                {
                    AddSimpleValidationMessage(ValidationMessages.TcpIPPortRequired, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
