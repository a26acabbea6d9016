/*
 * Checks rounding settings only when rounding is enabled, requiring both a rounding method and a
 * round-to value. A present value must be above 0.01, at most 10.00, and have no more than two
 * decimal places.
 */
using System;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// RoundingOptions validator class.
    /// </summary>
    internal class RoundingOptionsValidator : NodeSettingsValidator
    {
        public RoundingOptionsValidator(ValidationContext context) : base(context)
        {
        }

        protected override void ValidateCore()
        {
            RoundingOptions roundingOptions = (RoundingOptions)Target;

            // When rounding is disabled, incomplete rounding settings produce no messages.
            if (!roundingOptions.IsEnabled)
            {
                return;
            }

            if (!roundingOptions.RoundingMethod.HasValue)
            {
                AddSimpleValidationMessage(ValidationMessages.RoundingNoRoundingMethod, ValidationMessageSeverity.Error);
            }

            if (!roundingOptions.RoundToValue.HasValue)
            {
                AddSimpleValidationMessage(ValidationMessages.RoundingNoRoundToValue, ValidationMessageSeverity.Error);
            }

            if (roundingOptions.RoundToValue.HasValue)
            {
                // The bound is exclusive, so 0.01 is rejected as too low while 0.02 passes.
                if (roundingOptions.RoundToValue.Value <= 0.01m)
                {
                    AddSimpleValidationMessage(ValidationMessages.RoundingRoundToTooLow, ValidationMessageSeverity.Error);
                }
            }

            if (roundingOptions.RoundToValue.HasValue)
            {
                if (roundingOptions.RoundToValue.Value > 10.00m)
                {
                    AddSimpleValidationMessage(ValidationMessages.RoundingRoundToTooHigh, ValidationMessageSeverity.Error);
                }
            }

            if (roundingOptions.RoundToValue.HasValue)
            {
                // Rounding to two places changes any value with a nonzero third decimal, so 0.25
                // passes but 0.255 fails. A value can break several range rules at once: 0.005
                // fails both this check and the low bound.
                if (Math.Round(roundingOptions.RoundToValue.Value, 2) != roundingOptions.RoundToValue.Value)
                {
                    AddSimpleValidationMessage(ValidationMessages.RoundingRoundToExcessDecimalPlaces, 
                        ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
