namespace Pos.Kitchen.CustomControls.Constants
{
    /// <summary>
    /// Constants used in the <see cref="NoOrdersControl.xaml" />
    /// </summary>
    public class NoOrdersControlConstants
    {
        /// <summary>
        /// Font size used to lay out the empty-screen text.
        /// </summary>
        public const int FormattedTextEmSize = 96;
        /// <summary>
        /// Font family used to lay out the empty-screen text.
        /// </summary>
        public const string FormattedTextFontFamily = "Segoe UI";
    }
}
