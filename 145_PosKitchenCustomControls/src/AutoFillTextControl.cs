/*
 * Draws the Text string as vector text and paints it as the background of the template's grid,
 * scaled uniformly so the text fills the grid. OnApplyTemplate finds the grid and builds the first
 * drawing. Later Text changes rebuild it, but only once the grid exists. Brush, TextFontFamily and
 * FontSize are read only when the drawing is built, so changing them alone does not redraw.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Kitchen.CustomControls
{
    [TemplatePart(Name = "PART_MainGrid", Type = typeof(Grid))]
    public class AutoFillTextControl : Control
    {
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register(nameof(Brush), typeof(SolidColorBrush), typeof(AutoFillTextControl),
                new PropertyMetadata(new SolidColorBrush(Colors.DarkGray)));

        public static readonly DependencyProperty TextFontFamilyProperty =
            DependencyProperty.Register(nameof(TextFontFamily), typeof(FontFamily), typeof(AutoFillTextControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(AutoFillTextControl),
                new PropertyMetadata(null, TextPropertyChanged));

        /// <summary>
        /// Static, so every instance overwrites it on each build; each grid keeps the brush it was
        /// given.
        /// </summary>
        private static DrawingBrush _brush;

        static AutoFillTextControl()
        {
            // Makes the control look up its default style, and with it the template holding
            // PART_MainGrid, by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoFillTextControl),
                new FrameworkPropertyMetadata(typeof(AutoFillTextControl)));
        }

        public SolidColorBrush Brush
        {
            get => (SolidColorBrush)GetValue(BrushProperty);
            set => SetValue(BrushProperty, value);
        }

        public Grid MainGrid { get; private set; }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public FontFamily TextFontFamily
        {
            get => (FontFamily)GetValue(TextFontFamilyProperty);
            set => SetValue(TextFontFamilyProperty, value);
        }

        private static void CreateText(AutoFillTextControl autoFillTextControl)
        {
            var fontStyle = FontStyles.Normal;
            var fontWeight = FontWeights.UltraBold;
            // A null Text draws as empty text rather than failing.
            var formattedText = new FormattedText(autoFillTextControl.Text ?? string.Empty, CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(autoFillTextControl.TextFontFamily, fontStyle, fontWeight, FontStretches.Normal),
                autoFillTextControl.FontSize, Brushes.DarkGray,
                VisualTreeHelper.GetDpi(autoFillTextControl).PixelsPerDip);

            // Replaces the DarkGray passed above for the whole text run.
            formattedText.SetForegroundBrush(autoFillTextControl.Brush);
            // For example, FontSize 12 gives text drawn at 16.
            formattedText.SetFontSize(autoFillTextControl.FontSize * (4.0 / 3.0));

            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();
            drawingContext.DrawText(formattedText, new Point());
            drawingContext.Close();
            // Uniform stretch scales the drawing to fit the grid while keeping its aspect ratio.
            _brush = new DrawingBrush(drawingVisual.Drawing) {Stretch = Stretch.Uniform};

            autoFillTextControl.MainGrid.Background = _brush;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Must run before CreateText, which paints this grid.
            MainGrid = (Grid)Template.FindName("PART_MainGrid", this);

            CreateText(this);
        }

        private static void TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var autoFillTextControl = (AutoFillTextControl)d;
            // Before the template is applied there is no grid; OnApplyTemplate draws the current
            // Text later.
            if (autoFillTextControl.MainGrid == null)
            {
                return;
            }

            autoFillTextControl.SetCurrentValue(TextProperty, e.NewValue?.ToString());
            CreateText(autoFillTextControl);
        }
    }
}
