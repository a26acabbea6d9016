using System.Windows.Media;

namespace Pos.Kitchen.CustomControls.Constants
{
    /// <summary>
    /// Constants used in the <see cref="T:OrderCard.xaml" />
    /// </summary>
    public class OrderCardConstants
    {
        /// <summary>
        /// The spaces that a new indent starts with.
        /// </summary>
        public const string Indent = "   ";

        /// <summary>
        /// A single white space.
        /// </summary>
        public const string WhiteSpace = " ";

        /// <summary>
        /// The placeholder text.
        /// This is applied to the paragraph holding the main text to make better division
        /// and to the footer text to space it out.
        /// </summary>
        public const string PlaceholderText = "OrderItemy";

        /// <summary>
        /// The font family for the main text.
        /// </summary>
        public const string FormattedTextFontFamily = "Segoe UI";

        /// <summary>
        /// The 2 * margin + 2 * leading between lines in pixels
        /// used to calculate the paragraph space between the first two lines.
        /// </summary>
        /// <remarks>Uses this constant and the <see cref="T:Pos.Common.Mvvm.Controls.FormattedTextBlock.GetLineHeight"/>
        /// to calculate how many lines fit in the first line.</remarks>
        public const int LineHeightOffset = 2;

        /// <summary>
        /// The default footer font size.
        /// </summary>
        public const int DefaultFooterFontSize = 16;

        /// <summary>
        /// The value in milliseconds between times the <see cref="T:OrderCard.xaml" />
        /// updates its <see cref="P:Pos.Kitchen.CustomControls.ViewModels.OrderViewModel.OrderTime" />.
        /// </summary>
        public const int OrderTimerUpdateIntervalInMs = 1000;

        /// <summary>
        /// The colours of an item whose settings and video group give none.
        /// </summary>
        public static readonly Color DefaultItemBackgroundColor = Colors.Transparent;

        public static readonly Color DefaultItemForegroundColor = Colors.Black;
    }
}
