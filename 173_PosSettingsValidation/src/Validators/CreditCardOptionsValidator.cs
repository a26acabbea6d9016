namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    /// This type encapsulates some CreditCardOptions validation rules
    /// </summary>
    internal class CreditCardOptionsValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="CreditCardOptions"/> that is being validated.
        /// </summary>
        private CreditCardOptions CreditCardOptions => Target as CreditCardOptions;

        /// <summary>
        /// Initialize a new instance of the <see cref="CreditCardOptionsValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public CreditCardOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        { }

        ///<inheritdoc />
        protected override void ValidateCore()
        {
            // Validate that a credit card processor is configured
            if (CreditCardOptions.Processor == CreditProcessor.None)
            {
                // A missing processor is only a warning.
                AddSimpleValidationMessage(ValidationMessages.NoCreditCardProcessor, ValidationMessageSeverity.Warning);
            }

            // Validate CVV Options
            // If no terminal type is checked in the 'Require CVV' checkboxes then 'Fail transaction' checkbox shouldnt be checked.
            if (CreditCardOptions.RequireCvvForManualEntryTerminalTypes == ValidTerminalTypes.None
                && CreditCardOptions.FailTransactionsOnCvvMismatch)
            {
                // Failing on a CVV mismatch needs at least one terminal type that requires CVV.
                AddSimpleValidationMessage(ValidationMessages.FailTransactionOnCvvMismatchInvalid);
            }

            // Validate Zip Options
            // If no terminal type is checked in the 'Require Zip' checkboxes then 'Fail transaction' checkbox shouldnt be checked.
            if (CreditCardOptions.RequireZipForManualEntryTerminalTypes == ValidTerminalTypes.None
                && CreditCardOptions.FailTransactionsOnZipMismatch)
            {
                // Failing on a ZIP mismatch likewise needs at least one terminal type that
                // requires ZIP.
                AddSimpleValidationMessage(ValidationMessages.FailTransactionOnZipMismatchInvalid);
            }
        }
    }
}
