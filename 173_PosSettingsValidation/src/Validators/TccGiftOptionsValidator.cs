/*
 * Validates TCC gift options by checking that the client location ID is present and positive. Each
 * target gets at most one of the two messages.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using Pos.Settings.Validation.Messages;

    #endregion

    internal class TccGiftOptionsValidator : NodeSettingsValidator
    {
        #region Constructors

        public TccGiftOptionsValidator(ValidationContext context)
            : base(context)
        {
        }

        #endregion

        #region Methods

        protected override void ValidateCore()
        {
            TccGiftOptions options = (TccGiftOptions)Target;

            // A null ID gets the "required" message. Zero or a negative value gets the "must be
            // positive" message instead.
            if (!options.ClientLocationId.HasValue)
            {
                AddSimpleValidationMessage(ValidationMessages.TccClientLocationIdIsRequired, ValidationMessageSeverity.Error);
            }
            else if (options.ClientLocationId.Value <= 0)
            {
                AddSimpleValidationMessage(ValidationMessages.TccClientLocationIdMustBePositive, ValidationMessageSeverity.Error);
            }
        }

        #endregion
    }
}
