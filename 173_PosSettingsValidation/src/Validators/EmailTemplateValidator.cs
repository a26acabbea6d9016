namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    /// This type encapsulate validation rules for the <see cref="Pos.Settings.EmailTemplate"/> type.
    /// </summary>
    internal class EmailTemplateValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="EmailTemplate"/> that is being validated.
        /// </summary>
        private EmailTemplate EmailTemplate => Target as EmailTemplate;

        /// <summary>
        /// Initialize a new instance of the <see cref="EmailTemplateValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public EmailTemplateValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }
        /// <inheritdoc />
        protected override void ValidateCore()
        {
            // Validation rules are active for Body field only.

            var bodyContentId = EmailTemplate.BodyWebContentId;
            // A missing body is only a warning, and the return skips the lookup for an empty id.
            if (!bodyContentId.HasValue || bodyContentId == System.Guid.Empty)
            {
                AddSimpleValidationMessage(EmailTemplate, ValidationMessages.ContentFieldReqired, ValidationMessageSeverity.Warning);
                return;
            }

            // A body id that does not resolve to web content is also a warning, not an error.
            if (!ValidationContext.ValidateGuid(Pos.Settings.Typing.DataType.Content, bodyContentId.Value))
            {
                var messageText = string.Format(ValidationMessages.ContentIdNotValid, bodyContentId.Value);
                AddSimpleValidationMessage(EmailTemplate, messageText, ValidationMessageSeverity.Warning);
            }
        }
    }
}
