/*
 * Checks a surcharge's child references. Each tax entry must reference an existing tax. The
 * valid-destination and valid-section lists, when present, must reference existing destinations
 * and sections.
 */
using JetBrains.Annotations;
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Validators.Settings
{
    [UsedImplicitly]
    internal class SurchargeValidator : NodeSettingsValidator
    {
        private Surcharge Surcharge
        {
            get { return Target as Surcharge; }
        }

        public SurchargeValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            ValidateChildCollection(Surcharge.Taxes, t => t.TaxId, t => t.Taxes, "TaxId", DataType.Tax);

            // Only these two lists are null-checked before validation; Taxes is passed straight
            // through.
            if (Surcharge.ValidDestinations != null)
            {
                ValidateChildCollection(Surcharge.ValidDestinations, d => d.DestinationId, d => d.Destinations, "DestinationId", DataType.Destination);
            }

            if (Surcharge.ValidSections != null)
            {
                ValidateChildCollection(Surcharge.ValidSections, s => s.SectionId, s => s.Sections, "SectionId", DataType.Section);
            }
        }
    }
}
