/*
 * Requires serial-connection settings on a kitchen keypad only when its Type is Com; other keypad
 * types pass with no messages. Baud rate and COM port are cast to decimal? so IsNullOrZero can
 * test them, and Parity must be non-null.
 */
using Syrator;
using Pos.Settings.Translation;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class KitchenKeypadValidator : NodeSettingsValidator
    {
        private KitchenKeypad KitchenKeypad { get { return Target as KitchenKeypad; } }
        public KitchenKeypadValidator(ValidationContext validationContext) : base(validationContext) { }
        protected override void ValidateCore()
        {
            if (KitchenKeypad.Type != KeypadType.Com)
                return;

            // The checks are independent, so a keypad missing all three values gets three separate
            // errors.
            if (((decimal?)KitchenKeypad.BaudRate).IsNullOrZero())
                AddSimpleValidationMessage(ValidationMessages.BaudRateRequired, ValidationMessageSeverity.Error);

            if (((decimal?)KitchenKeypad.ComPort).IsNullOrZero())
                AddSimpleValidationMessage(ValidationMessages.ComPortRequired, ValidationMessageSeverity.Error);

            if (KitchenKeypad.Parity == null)
                AddSimpleValidationMessage(ValidationMessages.ParityRequired, ValidationMessageSeverity.Error);
        }
    }
}
