/*
 * Holds two validators. One runs the generic node-settings checks on pizza options unless all
 * three ids are unset; the other requires a merchant number and a store number on SvsGiftOptions.
 * Both cast Target directly, so a Target of another type throws InvalidCastException.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class PizzaOptionsValidator : GenericNodeSettingsValidator
    {
        public PizzaOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            var pizzaOptions = (PizzaOptions)Target;

            // the pizza prompter is set to the default when nothing is set
            if (pizzaOptions.LeftHalfItemId == 0 && pizzaOptions.PizzaItemGroupId == 0 && pizzaOptions.RightHalfItemId == 0)
            {
                return;
            }

            base.ValidateCore();
        }
    }
    /// <summary>
    /// Takes an IValidationContext, unlike the other validators here, which take a
    /// ValidationContext.
    /// </summary>
    public class SvsGiftOptionsValidator : NodeSettingsValidator
    {
        public SvsGiftOptionsValidator(IValidationContext context)
            : base(context)
        {
        }

        protected override void ValidateCore()
        {
            var options = (SvsGiftOptions)Target;
            // IsNullOrEmpty lets whitespace-only values pass both checks.
            if (string.IsNullOrEmpty(options.MerchantNumber))
            {
                AddSimpleValidationMessage(ValidationMessages.SvsGiftOptionsMerchantNumberRequired, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(options.StoreNumber))
            {
                AddSimpleValidationMessage(ValidationMessages.SvsGiftOptionsStoreNumberRequired, ValidationMessageSeverity.Error);
            }
        }
    }
}
