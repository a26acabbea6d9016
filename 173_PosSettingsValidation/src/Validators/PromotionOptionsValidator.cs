/*
 * Validates the Beanstalk section of the promotion options only when it is enabled. It requires an
 * absolute API URL, a password and a username, plus a port from 1 to 65535 if one is set. Messages
 * are attached to the promotion options object that is passed explicitly.
 */
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class PromotionOptionsValidator : NodeSettingsValidator
    {
        public PromotionOptionsValidator(ValidationContext validationContext) : base(validationContext)
        {
        }
        protected override void ValidateCore()
        {
            PromotionOptions promotionOptions = (PromotionOptions)Target;
            if (promotionOptions.BeanstalkOptions.IsEnabled)
            {
                // Rewrites a port of 0 to null on the settings object itself, so validation
                // changes the target. As a result, 0 is treated as no port rather than failing the
                // range check below.
                if (promotionOptions.BeanstalkOptions.Port == 0)
                {
                    promotionOptions.BeanstalkOptions.Port = null;
                }

                if (string.IsNullOrWhiteSpace(promotionOptions.BeanstalkOptions.ApiUrl))
                {
                    AddSimpleValidationMessage(promotionOptions, ValidationMessages.ApiUrlRequired, ValidationMessageSeverity.Error);
                }
                // This check runs even when the URL is blank, and IsWellFormedUriString returns
                // false for null or empty input. A missing URL therefore gets both ApiUrlRequired
                // and ApiUrlInvalid.
                if (!System.Uri.IsWellFormedUriString(promotionOptions.BeanstalkOptions.ApiUrl, System.UriKind.Absolute))
                {
                    AddSimpleValidationMessage(promotionOptions, ValidationMessages.ApiUrlInvalid, ValidationMessageSeverity.Error);
                }
                if (string.IsNullOrWhiteSpace(promotionOptions.BeanstalkOptions.Password))
                {
                    AddSimpleValidationMessage(promotionOptions, ValidationMessages.PasswordRequired, ValidationMessageSeverity.Error);
                }
                // For example, 8080 passes, 70000 exceeds ushort.MaxValue (65535), and -1 fails as
                // not positive.
                if (promotionOptions.BeanstalkOptions.Port != null && (promotionOptions.BeanstalkOptions.Port <= 0 || promotionOptions.BeanstalkOptions.Port > ushort.MaxValue))
                {
                    AddSimpleValidationMessage(promotionOptions, ValidationMessages.InvalidPort, ValidationMessageSeverity.Error);
                }
                if (string.IsNullOrWhiteSpace(promotionOptions.BeanstalkOptions.Username))
                {
                    AddSimpleValidationMessage(promotionOptions, ValidationMessages.UsernameRequired, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
