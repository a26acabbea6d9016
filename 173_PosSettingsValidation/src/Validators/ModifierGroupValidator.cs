namespace Pos.Settings.Validation.Validators
{
    using System;
    using System.Linq;

    using Pos.Settings;
    using Pos.Settings.Typing;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    /// This type encapsulate validation rules for the <see cref="Pos.Settings.ModifierGroup"/> type.
    /// </summary>
    internal class ModifierGroupValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="ModifierGroup"/> that is being validated.
        /// </summary>
        private ModifierGroup ModifierGroup => Target as ModifierGroup;

        /// <summary>
        /// Initialize a new instance of the <see cref="ModifierGroupValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public ModifierGroupValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            ValidateSortPositions(ModifierGroup.Items, i => i.Position);

            // Tiered pricing needs at least one tier; deleted tiers are not excluded from this
            // count.
            if (ModifierGroup.UseTieredPricing && ModifierGroup.PriceTiers.Any() == false)
            {
                string message = string.Format(ValidationMessages.UsePriceTierRequiresTiers, ModifierGroup.Id);

                var validationMessage = new SimpleValidationMessage(ModifierGroup, message: message);
                AddMessage(validationMessage);
            }

            // Deleted items are skipped, as in the sort position check above.
            foreach (var item in ModifierGroup.Items.WhereNotDeleted())
            {
                var itemSetting = ValidationContext.GetKeyedSettingsObject<Item>(i => i.Items, item.ItemId);
                if (itemSetting == null)
                {
                    AddIdNotFoundError(item, item.ItemId, nameof(item.ItemId), DataType.Item);
                    // A missing item skips the prepaid check, which needs the resolved item.
                    continue;
                }

                if (itemSetting.Type == ItemType.Prepaid)
                {
                    var validationMessage = new SimpleValidationMessage(item, message: ValidationMessages.PrepaidItemsCannotBeUsedAsModifiers);
                    AddMessage(validationMessage);
                }
            }
        }
    }
}
