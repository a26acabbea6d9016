namespace Pos.Kitchen.CustomControls.Constants
{
    using System.Windows.Media;

    /// <summary>
    /// The setting constants used to calculate how the <see cref="T:ItemMode.xaml" /> should render.
    /// </summary>
    public class ItemModeConstants
    {
        /// <summary>
        /// The default foreground color,
        /// which is resorted to if the mode color is too light or too dark.
        /// </summary>
        public static readonly Color DefaultForegroundColor = Colors.White;

        /// <summary>
        /// The number to subtract from <see cref="T:SystemConstants.LineHeight" />
        /// to set how tall a mode can be dependent on fitting two on one line.
        /// </summary>
        /// <remarks><see cref="T:SystemConstants.LineHeight" />
        /// is doubled, but two margins must be taken into account as well, thus 2 * Margin + 2 * LineHeight.</remarks>
        public const int LineHeightOffset = 20;

        /// <summary>
        /// The default font size.
        /// </summary>
        public const int DefaultFontSize = 18;
    }
}
