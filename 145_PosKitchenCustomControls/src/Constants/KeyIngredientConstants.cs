namespace Pos.Kitchen.CustomControls.Constants
{
    /// <summary>
    /// Constants used in the <see cref="T:KeyIngredient.xaml" />
    /// </summary>
    public class KeyIngredientConstants
    {
        /// <summary>
        /// Space in pixels added to each side of an ingredient cell's text horizontally.
        /// </summary>
        public const int CellHorizontalPadding = 6;
        /// <summary>
        /// Vertical counterpart of the horizontal padding.
        /// </summary>
        public const int CellVerticalPadding = 4;
        /// <summary>
        /// The default font size.
        /// </summary>
        public const int DefaultFontSize = 64;
    }
}
