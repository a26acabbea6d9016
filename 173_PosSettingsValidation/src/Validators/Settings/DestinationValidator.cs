/*
 * Validates a destination's party and seat label overrides with the same two rules for each. A
 * non-empty value made only of whitespace is an error, and so is any value longer than ten
 * characters. Null and empty overrides pass both checks.
 */
using JetBrains.Annotations;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators.Settings
{
    [UsedImplicitly]
    internal class DestinationValidator : NodeSettingsValidator
    {
        public DestinationValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            var destination = (Destination)Target;

            var partyLabelOverride = destination.PartyLabelOverride;
            // IsNullOrEmpty lets an empty string through; only values such as "   " that trim to
            // nothing are reported here.
            if (!string.IsNullOrEmpty(partyLabelOverride) && partyLabelOverride.Trim() == string.Empty)
            {
                AddSimpleValidationMessage(destination, ValidationMessages.PartyLabelOverrideCannotBeEmptySpace, ValidationMessageSeverity.Error);
            }

            // For a null override the lifted comparison is false, so no message. A string of 12
            // spaces triggers both this error and the whitespace one.
            if (partyLabelOverride?.Length > 10)
            {
                AddSimpleValidationMessage(destination, ValidationMessages.PartyLabelOverrideTooLong, ValidationMessageSeverity.Error);
            }

            var seatLabelOverride = destination.SeatLabelOverride;
            if (!string.IsNullOrEmpty(seatLabelOverride) && seatLabelOverride.Trim() == string.Empty)
            {
                AddSimpleValidationMessage(destination, ValidationMessages.SeatLabelOverrideCannotBeEmptySpace, ValidationMessageSeverity.Error);
            }

            if (seatLabelOverride?.Length > 10)
            {
                AddSimpleValidationMessage(destination, ValidationMessages.SeatLabelOverrideTooLong, ValidationMessageSeverity.Error);
            }
        }
    }
}
