// TsysCreditOptionsValidator.cs
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using System;
    using Messages;
    #endregion

    public class TsysCreditOptionsValidator : NodeSettingsValidator
    {
        public TsysCreditOptionsValidator(IValidationContext context)
            : base(context)
        {   
        }

        protected override void ValidateCore()
        {
            // The direct cast throws InvalidCastException when Target is another type.
            TsysCreditOptions options = (TsysCreditOptions)Target;

            // IsNullOrEmpty passes a whitespace-only device ID.
            if (String.IsNullOrEmpty(options.DeviceId))
            {
                AddSimpleValidationMessage(ValidationMessages.TsysDeviceIdRequired, ValidationMessageSeverity.Error);
            }

            if (String.IsNullOrEmpty(options.TransactionKey))
            {
                AddSimpleValidationMessage(ValidationMessages.TsysTransactionKeyRequired, ValidationMessageSeverity.Error);
            }

            // A null key skips this test, because the lifted comparison is false. Example: a
            // 32-character key passes, a 33-character key fails, and an empty key gets only the
            // "required" message.
            if (options.TransactionKey?.Length > 32)
            {
                AddSimpleValidationMessage(ValidationMessages.TsysInvalidTransactionKeyLength, ValidationMessageSeverity.Error);
            }
        }
    }
}
