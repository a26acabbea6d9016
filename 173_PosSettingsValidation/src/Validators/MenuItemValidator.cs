namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Typing;

    /// <summary>
    /// This type encapsulate validation rules for the <see cref="Pos.Settings.MenuItem"/> type.
    /// </summary>
    internal class MenuItemValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="MenuItem"/> that is being validated.
        /// </summary>
        private MenuItem MenuItem => Target as MenuItem;

        /// <summary>
        /// Initialize a new instance of the <see cref="MenuItemValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public MenuItemValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            // There is no early return, so the image and child checks still run when the item is
            // missing.
            var item = ValidationContext.GetKeyedSettingsObject<Item>(i => i.Items, MenuItem.ItemId);
            if (item == null)
            {
                AddIdNotFoundError(MenuItem.ItemId, nameof(MenuItem.ItemId), DataType.Item);
            }

            // A null or non-positive ImageId means no image and is not looked up.
            if (MenuItem.ImageId > 0 && !ValidationContext.ValidateInt32Id(DataType.Image, MenuItem.ImageId.Value))
            {
                AddIdNotFoundError(MenuItem.ImageId.Value, nameof(MenuItem.ImageId), DataType.Image);
            }

            ValidateChildCollection(MenuItem.ModifierGroups, i => i.ModifierGroupId, i => i.ModifierGroups, nameof(MenuItemModifierGroup.ModifierGroupId), DataType.ModifierGroup);
            ValidateSortPositions(MenuItem.ModifierGroups, i => i.Position);
            // Item options resolve against the same Items collection as the menu item's own
            // ItemId.
            ValidateChildCollection(MenuItem.ItemOptions, i => i.ItemId, i => i.Items, nameof(MenuItemOption.ItemId), DataType.Item);
            ValidateSortPositions(MenuItem.ItemOptions, i => i.Position);
        }
    }
}
