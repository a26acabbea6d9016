/*
 * Validates a printer message node by checking that its print frequency lies in the inclusive
 * range 1 to 999. The only rule is applied from ValidateCore, and a value outside the range adds
 * one error.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using Pos.Settings.Validation.Messages;

    #endregion

    public class PrinterMessageValidator : NodeSettingsValidator
    {
        #region Properties

        private PrinterMessage PrinterMessage => Target as PrinterMessage;

        #endregion

        #region Constructors

        public PrinterMessageValidator(IValidationContext validationContext)
            : base(validationContext)
        {
        }
        #endregion

        #region Methods

        private void ValidatePrinterFrequencyMaxMin()
        {
            // Inclusive bounds: 1 and 999 pass, while 0 and 1000 fail.
            if (PrinterMessage.Frequency < 1 || PrinterMessage.Frequency > 999)
            {
                AddSimpleValidationMessage(ValidationMessages.PrinterMessageFrequencyMaxMin,
                    ValidationMessageSeverity.Error);
            }
        }

        protected override void ValidateCore()
        {
            ValidatePrinterFrequencyMaxMin();
        }

        #endregion
    }
}
