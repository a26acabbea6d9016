/*
 * Checks a destination delivery zone's optional surcharge reference. When a surcharge id is set,
 * it must resolve to an existing surcharge, that surcharge must be of the Amount type, and it must
 * not be applied automatically. Each failed check adds its own error against the zone, so one zone
 * can collect both type errors at once.
 */
using JetBrains.Annotations;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators.Settings
{
    [UsedImplicitly]
    internal class DestinationDeliveryZoneValidator : NodeSettingsValidator
    {
        public DestinationDeliveryZoneValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            DestinationDeliveryZone destinationDeliveryZone = (DestinationDeliveryZone)Target;

            if (destinationDeliveryZone.SurchargeId.HasValue)
            {
                var surcharge = ValidationContext.GetKeyedSettingsObject(i => i.Surcharges, destinationDeliveryZone.SurchargeId.Value, false);
                // A null result means the id did not resolve. The two later checks test for null,
                // so only the not-found error is raised for an unknown id.
                if (surcharge == null)
                {
                    AddIdNotFoundError(destinationDeliveryZone, destinationDeliveryZone.SurchargeId.Value, "SurchargeId", DataType.Surcharge);
                }

                if (surcharge != null && surcharge.Type != SurchargeType.Amount)
                {
                    AddSimpleValidationMessage(destinationDeliveryZone, ValidationMessages.DeliveryZoneSurchargeMustBeServiceCharge, ValidationMessageSeverity.Error);
                }

                if (surcharge != null && surcharge.AutomaticallyApply)
                {
                    AddSimpleValidationMessage(destinationDeliveryZone, ValidationMessages.DeliveryZoneSurchargeCannotBeAutomaticallyApplied, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
