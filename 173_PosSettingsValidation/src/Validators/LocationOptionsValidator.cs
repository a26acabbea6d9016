/*
 * Requires a non-blank location name and time zone id. A store id is allowed only if every
 * character is a letter or digit.
 */
using System.Linq;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// LocationOptions validator class.
    /// </summary>
    internal class LocationOptionsValidator : NodeSettingsValidator
    {
        private LocationOptions Options { get { return Target as LocationOptions; } }

        public LocationOptionsValidator(ValidationContext validationContext) : base(validationContext)
        { }

        protected override void ValidateCore()
        {

            if (string.IsNullOrWhiteSpace(Options.Name))
            {
                AddSimpleValidationMessage(ValidationMessages.LocationNameRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrWhiteSpace(Options.TimeZoneId))
            {
                AddSimpleValidationMessage(ValidationMessages.TimeZoneRequired, ValidationMessageSeverity.Error);
            }

            // A blank store id is allowed. char.IsLetterOrDigit accepts Unicode letters, so "A12"
            // and "É5" pass, while "A-12" and "A 12" fail.
            if (!string.IsNullOrWhiteSpace(Options.StoreId) && !Options.StoreId.All(c => char.IsLetterOrDigit(c)))
            {
                AddSimpleValidationMessage(ValidationMessages.OnlyAlphaNumericCharactersAllowed, ValidationMessageSeverity.Error);
            }
        }
    }
}
