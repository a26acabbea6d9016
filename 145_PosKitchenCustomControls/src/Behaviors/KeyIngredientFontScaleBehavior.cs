namespace Pos.Kitchen.CustomControls.Behaviors
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Pos.Common.Mvvm.Helpers;

    /// <summary>
    /// Attached to the grid, this calculates the font size to use for the display text
    /// to fit all of the text into the grid.
    /// </summary>
    public class KeyIngredientFontScaleBehavior : System.Windows.Interactivity.Behavior<Grid>
    {
        /// <summary>
        /// Output of the behaviour: the font size every display text block should use. Left at 0
        /// until the grid first changes size.
        /// </summary>
        public static readonly DependencyProperty DisplayTextFontSizeProperty = DependencyProperty.Register(
            "DisplayTextFontSize", typeof(double), typeof(KeyIngredientFontScaleBehavior), new PropertyMetadata(0.0));

        /// <summary>
        /// Height available to the text, margins included; compared with the measured height at
        /// MaxFontSize.
        /// </summary>
        public static readonly DependencyProperty DisplayTextHeightProperty = DependencyProperty.Register(
            "DisplayTextHeight", typeof(double), typeof(KeyIngredientFontScaleBehavior), new PropertyMetadata(0.0));

        /// <summary>
        /// Starting and largest font size; text is measured at this size and only ever scaled down
        /// from it.
        /// </summary>
        public static readonly DependencyProperty MaxFontSizeProperty = DependencyProperty.Register("MaxFontSize", typeof(double), typeof(KeyIngredientFontScaleBehavior), new PropertyMetadata(0.0));

        /// <summary>
        /// Gets or sets the display text font size.
        /// </summary>
        /// <value>The display text font size.</value>
        public double DisplayTextFontSize
        {
            get
            {
                return (double)GetValue(DisplayTextFontSizeProperty);
            }

            set
            {
                SetValue(DisplayTextFontSizeProperty, value);
            }
        }

        public double DisplayTextHeight
        {
            get
            {
                return (double)GetValue(DisplayTextHeightProperty);
            }

            set
            {
                SetValue(DisplayTextHeightProperty, value);
            }
        }

        public double MaxFontSize
        {
            get
            {
                return (double)GetValue(MaxFontSizeProperty);
            }

            set
            {
                SetValue(MaxFontSizeProperty, value);
            }
        }

        /// <summary>
        /// Occurs when the target's size changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
        private void AssociatedObjectOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateFontSize();
        }

        /// <summary>
        /// Determines the font size to set the <see cref="P:KeyIngredientViewModel.DisplayText" /> to
        /// considering the parent <see cref="P:KeyIngredientViewModel.KeyIngredientCell" />
        /// parent <see cref="P:DisplayView.Displays" />
        /// and lastly the maximum size as set in the <see cref="T:KeyIngredient.xaml" />
        /// as a static resource.
        /// </summary>
        private void CalculateFontSize()
        {
            // Begins at the maximum and only shrinks, so one common size fits the widest and
            // tallest text block.
            double smallestFontSize = MaxFontSize;

            // Only blocks named PART_DisplayTextBlock are sized; if none are found the result
            // stays MaxFontSize.
            foreach (TextBlock textBlock in VisualHelper.FindVisualChildren<TextBlock>(AssociatedObject).Where(x => x.Name == "PART_DisplayTextBlock").ToList())
            {
                Size measureText = MeasureText(textBlock);
                double marginWidth = textBlock.Margin.Left + textBlock.Margin.Right;
                double marginHeight = textBlock.Margin.Top + textBlock.Margin.Bottom;
                double textHeight = measureText.Height + marginHeight;
                double textWidth = measureText.Width + marginWidth;

                // check height
                if (DisplayTextHeight < textHeight)
                {
                    // Margins do not scale with font size, so they are removed from both sides.
                    // Example: text 130 high with 10 of margin in a height of 70 gives 120 / 60 =
                    // 2, halving the font.
                    double ratioHeight = (textHeight - marginHeight) / (DisplayTextHeight - marginHeight);

                    // Text height grows roughly in line with font size, so dividing by the
                    // overflow ratio gives a size that fits.
                    smallestFontSize = Math.Min(smallestFontSize, MaxFontSize / ratioHeight);
                }

                // check width
                ColumnDefinition column = AssociatedObject.ColumnDefinitions[Grid.GetColumn(textBlock)];
                // An Auto column grows to fit its content, so it is treated as unlimited and never
                // forces a smaller font.
                double columnWidth = column.Width == GridLength.Auto
                                         ? double.MaxValue
                                         : column.ActualWidth;
                if (columnWidth < textWidth)
                {
                    // Same scaling as for height. Example: text 210 wide with 10 of margin in a
                    // column 110 wide gives 200 / 100 = 2.
                    double ratioWidth = (textWidth - (marginWidth)) / (column.ActualWidth - (marginWidth));

                    smallestFontSize = Math.Min(smallestFontSize, MaxFontSize / ratioWidth);
                }
            }

            // All matching blocks bind to this single value, so they share one size set by the
            // tightest fit.
            DisplayTextFontSize = smallestFontSize;
        }

        /// <summary>
        /// Measures the text and returns a size.
        /// </summary>
        /// <param name="textBlock">The text block.</param>
        /// <returns>Size.</returns>
        private Size MeasureText(TextBlock textBlock)
        {
            // Measured at MaxFontSize, not the block's current size, so the ratios above are
            // relative to the maximum.
            var formattedText = new FormattedText(
                textBlock.Text,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    textBlock.FontFamily,
                    textBlock.FontStyle,
                    textBlock.FontWeight,
                    textBlock.FontStretch),
                    MaxFontSize,
                    Brushes.Black,
                    VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);

            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Recalculated only on size changes; a change in text alone does not trigger a new
            // size.
            AssociatedObject.SizeChanged += AssociatedObjectOnSizeChanged;
        }
    }
}
