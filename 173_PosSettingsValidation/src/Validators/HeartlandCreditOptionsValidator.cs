/*
 * Requires Address1 to be a well-formed absolute URI, and accepts Address2 either empty or as such
 * a URI, adding one error per failing address.
 */
using System;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// Heartland credit options validator class.
    /// </summary>
    internal class HeartlandCreditOptionsValidator : NodeSettingsValidator
    {
        public HeartlandCreditOptionsValidator(ValidationContext validationContext) : base(validationContext)
        { }

        protected override void ValidateCore()
        {
            HeartlandCreditOptions heartlandOptions = (HeartlandCreditOptions)Target;
            // IsWellFormedUriString returns false for null or empty input, so a missing Address1
            // is reported as an invalid URL, which in effect makes it required.
            if (!Uri.IsWellFormedUriString(heartlandOptions.Address1, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address1"), ValidationMessageSeverity.Error);
            }

            if (!string.IsNullOrEmpty(heartlandOptions.Address2) && !Uri.IsWellFormedUriString(heartlandOptions.Address2, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address2"), ValidationMessageSeverity.Error);
            }
        }
    }
}
