namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Typing;

    /// <summary>
    /// This type encapsulate validation rules for the <see cref="Pos.Settings.MenuCategory"/> type.
    /// </summary>
    internal class MenuCategoryValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="MenuCategory"/> that is being validated.
        /// </summary>
        private MenuCategory MenuCategory => Target as MenuCategory;

        /// <summary>
        /// Initialize a new instance of the <see cref="MenuCategoryValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public MenuCategoryValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            // Only non-deleted children are resolved; deleted children may point at ids that no
            // longer exist.
            ValidateChildCollection(MenuCategory.Items, i => i.MenuItemId, i => i.MenuItems, nameof(MenuCategoryMenuItem.MenuItemId), DataType.MenuItem);
            // Duplicate positions give a warning, and a position of 0 is exempt from the duplicate
            // check.
            ValidateSortPositions(MenuCategory.Items, i => i.Position);
        }
    }
}
