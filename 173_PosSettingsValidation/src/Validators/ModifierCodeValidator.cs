namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    /// Validates modifier codes; the cast in ModifierCode throws for any other target type, unlike
    /// the "as" casts in sibling validators.
    /// </summary>
    internal class ModifierCodeValidator : NodeSettingsValidator
    {
        /// <summary>
        ///     Gets the <see cref="ModifierCode"/> that is being validated.
        /// </summary>
        private ModifierCode ModifierCode => (ModifierCode)Target;

        /// <summary>
        ///     Initialize a new instance of the <see cref="ModifierCodeValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        internal ModifierCodeValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc/>
        protected override void ValidateCore()
        {
            // A Void charge type is accepted only with the Decimal code type.
            if (ModifierCode.ChargeType == ModifierCodeChargeType.Void && ModifierCode.Type != ModifierCodeType.Decimal)
            {
                AddSimpleValidationMessage(ValidationMessages.InvalidModifierCodeChargeType);
            }
        }
    }
}
