/*
 * Validates a price change's schedule and items. Each enforced restriction (date range, time
 * range, days) must have its values present, and item ids in the item price changes must be
 * unique. Each check is independent and adds at most one error of its own.
 */
using JetBrains.Annotations;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators.Settings
{
    [UsedImplicitly]
    internal class PriceChangeValidator : NodeSettingsValidator
    {
        public PriceChangeValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            PriceChange priceChange = (PriceChange)Target;

            if (priceChange.EnforceDateRanges)
            {
                // Both ends are required. A range with only a start date is reported the same way
                // as a range with neither date.
                if (!priceChange.StartDate.HasValue || !priceChange.EndDate.HasValue)
                {
                    AddSimpleValidationMessage(priceChange, ValidationMessages.PriceChangeDateRequired, ValidationMessageSeverity.Error);
                }
            }

            if (priceChange.EnforceTimeRanges)
            {
                if (!priceChange.StartTime.HasValue || !priceChange.EndTime.HasValue)
                {
                    AddSimpleValidationMessage(priceChange, ValidationMessages.PriceChangeTimeRequired, ValidationMessageSeverity.Error);
                }
            }

            if (priceChange.EnforceDays)
            {
                // default(Days) is the enum's zero value, so a Days value of 0 counts as no day
                // chosen, the same as null.
                if (!priceChange.Days.HasValue || priceChange.Days.Value == default(Days))
                {
                    AddSimpleValidationMessage(priceChange, ValidationMessages.PriceChangeDayRequired, ValidationMessageSeverity.Error);
                }
            }

            // A null list is skipped because the unique validator throws for any setting that is
            // not a sequence of ItemPriceChange.
            if (priceChange.ItemPriceChanges != null)
            {
                var itemPriceChangesValidator = UniqueWithinCollectionValidator.Create((ItemPriceChange i) => i.ItemId);
                if (!itemPriceChangesValidator.Validate(priceChange.ItemPriceChanges))
                {
                    AddMessages(itemPriceChangesValidator.Messages);
                }
            }
        }
    }
}
