namespace Pos.Windows.Constants
{
    /// <summary>
    /// Constant values used within <see cref="Pos.Windows.Controls.MenuCategory.MenuCategoryButtonView"/>.
    /// </summary>
    public class MenuCategoryConstants
    {
        /// <summary>
        /// Extra pixels allowed for the border when sizing menu category buttons.
        /// </summary>
        public const int BorderThicknessOffset = 2;

        /// <summary>
        /// The height of the scroll up and scroll down buttons located in the menu category title <see cref="Syrator.Common.DataModel.UI.Menu.UIMenuCategoryButton"/>.
        /// </summary>
        public const int ScrollButtonHeight = 38;
    }
}
