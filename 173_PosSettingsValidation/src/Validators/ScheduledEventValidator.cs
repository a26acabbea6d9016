namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// Adds no rules of its own; only the generic checks of the base class apply.
    /// </summary>
    internal class ScheduledEventValidator : GenericNodeSettingsValidator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ScheduledEventValidator(ValidationContext validationContext) : base(validationContext) { }

        protected override void ValidateCore()
        {
            // Validate generic properties like missing description
            base.ValidateCore();
        }
    }
}
