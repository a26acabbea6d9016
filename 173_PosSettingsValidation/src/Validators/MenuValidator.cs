namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Typing;

    /// <summary>
    /// This type encapsulate validation rules for the <see cref="Pos.Settings.Menu"/> type.
    /// </summary>
    internal class MenuValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="Menu"/> that is being validated.
        /// </summary>
        private Menu Menu => Target as Menu;

        /// <summary>
        /// Initialize a new instance of the <see cref="MenuValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public MenuValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            // Missing categories are errors; duplicate sort positions at 320 are only warnings.
            ValidateChildCollection(Menu.Categories, i => i.MenuCategoryId, i => i.MenuCategories, nameof(MenuMenuCategory.MenuCategoryId), DataType.MenuCategory);
            ValidateSortPositions(Menu.Categories, i => i.Position);
        }
    }
}
