using Newtonsoft.Json.Linq;
using Pos.Settings.Validation.Messages;
namespace Pos.Settings.Validation.Validators
{
	/// <summary>
	/// Provides validation for <see cref="Integration"/>.
	/// </summary>
	public class IntegrationValidator : NodeSettingsValidator
	{
		private Integration integration { get { return Target as Integration; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="IntegrationValidator"/> class.
		/// </summary>
		/// <param name="validationContext">Context within which the <see cref="Integration"/> is being validated.</param>
		public IntegrationValidator(ValidationContext validationContext) : base(validationContext) { }

		/// <summary>
		/// Implements main validation logic for <see cref="Target"/> and tracks encountered <see cref="ValidationMessage"/> instances.
		/// </summary>
		protected override void ValidateCore() => ValidateIntegrations();

		private void ValidateIntegrations()
		{
			if (string.IsNullOrEmpty(integration.Name))
			{
				AddSimpleValidationMessage(integration, ValidationMessages.IntegrationNameRequired, ValidationMessageSeverity.Error);
			}

			// Zero counts as the unset integration type.
			if (integration.IntegrationType == 0)
			{
				AddSimpleValidationMessage(integration, ValidationMessages.IntegrationTypeRequired, ValidationMessageSeverity.Error);
			}

			if (string.IsNullOrEmpty(integration.Configuration))
			{
				AddSimpleValidationMessage(integration, ValidationMessages.IntegrationConfigRequired, ValidationMessageSeverity.Error);
			}
			// Parsing runs even when the configuration is empty, so an empty configuration also
			// gets the JSON error. Any text that is not a JSON object, such as an array, fails the
			// parse.
			try
			{
				JObject.Parse(integration.Configuration);
			}
			catch
			{
				AddSimpleValidationMessage(integration, ValidationMessages.IntegrationConfigJSONValidation, ValidationMessageSeverity.Error);
			}
		}
	}
}
