/*
 * Checks a DrameMexCreditOptions node: Address1 must be a well-formed absolute URI, and the
 * application, Datawire, merchant, service and terminal ids must each be non-empty.
 */
namespace Pos.Settings.Validation.Validators
{
    using System;

    using Pos.Settings;

    public class DrameMexCreditOptionsValidator : NodeSettingsValidator
    {
        public DrameMexCreditOptionsValidator(IValidationContext validationContext)
            : base(validationContext)
        { }

        protected override void ValidateCore()
        {
            // This is a direct cast, so a Target of any other type throws InvalidCastException
            // rather than yielding null.
            DrameMexCreditOptions drameMexOptions = (DrameMexCreditOptions)this.Target;
            // A value with a scheme and host passes. A relative value such as host/path fails
            // because it has no scheme.
            if (!Uri.IsWellFormedUriString(drameMexOptions.Address1, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, nameof(drameMexOptions.Address1)));
            }

            // The checks are independent of each other, so every missing id is reported in a
            // single pass.
            if (string.IsNullOrEmpty(drameMexOptions.ApplicationId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsApplicationIdRequired);
            }

            if (string.IsNullOrEmpty(drameMexOptions.DatawireId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsDatawireIdRequired);
            }

            if (string.IsNullOrEmpty(drameMexOptions.MerchantId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsMerchantIdRequired);
            }

            if (string.IsNullOrEmpty(drameMexOptions.ServiceId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsServiceIdRequired);
            }

            if (string.IsNullOrEmpty(drameMexOptions.TerminalId))
            {
                AddSimpleValidationMessage(ValidationMessages.DrameMexOptionsTerminalIdRequired);
            }
        }
    }
}
