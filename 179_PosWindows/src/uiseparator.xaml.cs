/*
 * Draws a separator from a PanelSeparator model: a plain line when the model has no text, or a
 * caption with lines placed around it. The constructor copies the model's size and position onto
 * this control, and drawing is deferred to the Loaded event. ApplyStyle clears the canvas and
 * draws the text, either as a TextBlock or as an outlined path. GenerateLineGeometry then adds
 * lines placed by GetLineOffset and GetTextOffset. The Width and Height setters write back to the
 * model, so the final height set in ApplyStyle also lands in the PanelSeparator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Documents;
using Syrator.Windows;
using System.Windows.Threading;
using Syrator.Core;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UISeparator.xaml
    /// </summary>
    public partial class UISeparator : BaseUserControl, IUIControl
    {
        /// <summary>
        /// Negative values are ignored. An accepted value is also stored on the model cast to
        /// short, so a height such as 23.5 is kept there as 23.
        /// </summary>
        public double Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                if (value >= 0)
                {
                    base.Height = value;
                    SourceControl.Height = (short)base.Height;
                }
            }
        }
        /// <summary>
        /// Left and Top read and write only the model; the control's Canvas position is set once in
        /// BindVisualAttributes and does not follow later changes.
        /// </summary>
        public short Left
        {
            get
            {
                return SourceControl.Left;
            }
            set
            {
                SourceControl.Left = value;
            }
        }
        public PanelSeparator SourceControl { get; set; }
        public short Top
        {
            get
            {
                return SourceControl.Top;
            }
            set
            {
                SourceControl.Top = value;
            }
        }
        public double Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                if (value >= 0)
                {
                    base.Width = value;
                    SourceControl.Width = (short)base.Width;
                }
            }
        }

        public UISeparator(PanelSeparator panelSeparator)
        {
            InitializeComponent();
            // SourceControl must be assigned before BindVisualAttributes runs, because the Width
            // and Height setters it calls write to the model.
            SourceControl = panelSeparator;
            BindVisualAttributes();

            //We need to wait until all of the controls are properly sized before drawing the seperator
            this.Loaded += new RoutedEventHandler(UISeparator_Loaded);
        }

        /// <summary>
        /// Rebuilds the drawing from scratch; clearing first keeps a repeated Loaded event from
        /// stacking duplicate shapes.
        /// </summary>
        private void ApplyStyle()
        {
            // Clear canvas
            this._canvas.Children.Clear();

            if (!string.IsNullOrEmpty(this.SourceControl.Text))
            {
                var txtSize = new Size(0,0);
                
                // Outlined text is drawn as a Path built from the text's glyph geometry, stroked
                // with the outline colour and filled with the text colour.
                if (this.SourceControl.OutlineText)
                {
                    var formattedText = new FormattedText(this.SourceControl.Text,
                                  System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                                  FlowDirection.LeftToRight,
                                  new Typeface(new FontFamily(this.SourceControl.Font.Name), FontStyles.Normal, 
                                      this.SourceControl.Font.Bold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal), 
                                  this.SourceControl.Font.Size,
                                  Brushes.DarkGray, VisualTreeHelper.GetDpi(this).PixelsPerDip);

			        var textColorBrush = this.SourceControl.TextColor.ToColor().ConvertToBrush();
                    textColorBrush.Freeze();
                    formattedText.SetForegroundBrush(textColorBrush);
                    // For example, a 12 point font becomes 12 * 96 / 72 = 16 pixels.
                    formattedText.SetFontSize(this.SourceControl.Font.Size * 96.0 / 72.0); //We converting points to pixels here

                    var textGeometry = formattedText.BuildGeometry(new Point(0, 0));

                    Path txtPath = new Path();
                    txtPath.Data = textGeometry;
                    txtPath.Stroke = this.SourceControl.TextOutlineColor.ToColor().ConvertToBrush();
                    txtPath.Stroke.Freeze();
                    txtPath.Fill = textColorBrush;
                    txtPath.StrokeThickness = 1;
                    // Measuring against infinite space gives the shape its natural size, which
                    // DesiredSize then reports for positioning.
                    txtPath.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    // Text sits at ZIndex 99, above the lines at 98, so a line that meets the
                    // caption is drawn behind it.
                    txtPath.SetValue(Canvas.ZIndexProperty, 99);
                    txtSize = txtPath.DesiredSize;

                    var offset = GetTextOffset(txtSize);
                    txtPath.SetValue(Canvas.LeftProperty, offset.X);
                    txtPath.SetValue(Canvas.TopProperty, offset.Y);
                    this._canvas.Children.Add(txtPath);
                }
                else
                {
                    var txtBlock = new TextBlock();
			        txtBlock.FontFamily = new FontFamily(this.SourceControl.Font.Name);
                    txtBlock.FontSize = this.SourceControl.Font.Size;
			        txtBlock.FontWeight = this.SourceControl.Font.Bold ? FontWeights.Bold : FontWeights.Normal;
                    txtBlock.Foreground = this.SourceControl.TextColor.ToColor().ConvertToBrush();
                    txtBlock.Foreground.Freeze();
                    txtBlock.Text = this.SourceControl.Text;
                    txtBlock.SetValue(Canvas.ZIndexProperty, 99);
                    txtBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    txtSize = new Size(txtBlock.DesiredSize.Width, txtBlock.DesiredSize.Height);

                    
                    var offset = GetTextOffset(txtSize);
                    txtBlock.SetValue(Canvas.LeftProperty, offset.X);
                    txtBlock.SetValue(Canvas.TopProperty, offset.Y);
                    this._canvas.Children.Add(txtBlock);
                }

                // The lines are placed from the measured text size, so they can only be generated
                // after the text has been measured.
                GenerateLineGeometry(txtSize);

                // For example, a 16-pixel-tall caption with Thickness 2 gives 21 when the text is
                // centred vertically, and 23 when the text is above or below the line, leaving
                // room for the stroke.
                var finalHeight = txtSize.Height + 5;

                if (this.SourceControl.VerticalTextAlignment != VerticalAlignmentType.Center)
                {
                    finalHeight += this.SourceControl.Thickness;
                }

                // This goes through this control's Height setter, so the model's Height is updated
                // too.
                this.Height = finalHeight;
            }
            else
            {
                // With no text, one line spans the full width at half the model's height.
                var line = new Line();
                line.X1 = 0;
                line.X2 = this.SourceControl.Width;
                line.Y1 = line.Y2 = this.SourceControl.Height / 2;
                line.StrokeThickness = this.SourceControl.Thickness;
                line.Stroke = this.SourceControl.Color.ToColor().ConvertToBrush();
                line.Stroke.Freeze();
                line.SnapsToDevicePixels = true;
                this._canvas.Children.Add(line);
            }
        }


        private void BindVisualAttributes()
        {
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;          
            this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
            this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);
        }

        /// <summary>
        /// There are three layouts. Text above or below gets one full-width line. Text centred
        /// vertically but aligned left or right gets one line on the side away from the text. Text
        /// centred both ways gets a line on each side, with a 15-pixel gap.
        /// </summary>
        private void GenerateLineGeometry(Size txtSize)
        {
            var offset = GetLineOffset(txtSize);
            if (this.SourceControl.VerticalTextAlignment == VerticalAlignmentType.Top
                   || this.SourceControl.VerticalTextAlignment == VerticalAlignmentType.Bottom)
            {
                Line line = new Line();
                line.X1 = 0;
                line.X2 = this.SourceControl.Width;
                // Y1 and Y2 stay at 0 because the vertical placement comes from Canvas.Top, which
                // is set to the offset.
                line.Y1 = line.Y2 = 0;
                line.StrokeThickness = this.SourceControl.Thickness;
                line.Stroke = this.SourceControl.Color.ToColor().ConvertToBrush();
                line.Stroke.Freeze();
                line.SetValue(Canvas.ZIndexProperty, 98);
                line.SetValue(Canvas.LeftProperty, offset.X);
                line.SetValue(Canvas.TopProperty, offset.Y);
                line.SnapsToDevicePixels = true;
                this._canvas.Children.Add(line);
            }
            else if (this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Left
                   || this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Right)
            {
                Line line = new Line();
                // With Width 200 and text 60 wide, left-aligned text gives a line from 70 to 200
                // and right-aligned text gives one from 0 to 130, so each keeps a 10-pixel gap
                // from the caption.
                line.X1 = this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Right ? offset.X : offset.X + 10;
                line.X2 = this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Right ? this.SourceControl.Width - (txtSize.Width + 10) : this.SourceControl.Width;
                line.Y1 = line.Y2 = 0;
                line.StrokeThickness = this.SourceControl.Thickness;
                line.Stroke = this.SourceControl.Color.ToColor().ConvertToBrush();
                line.Stroke.Freeze();
                line.SetValue(Canvas.ZIndexProperty, 98);
                // No Canvas.Left is set, so X1 and X2 are measured from the canvas's left edge.
                line.SetValue(Canvas.TopProperty, offset.Y);
                line.SnapsToDevicePixels = true;
                this._canvas.Children.Add(line);
            }
            else
            {
                var textOffset = GetTextOffset(txtSize);

                Line line = new Line();
                line.X1 = 0;
                // With Width 200 and text 60 wide, the text starts at 70, so this line runs from 0
                // to 55 and the second one from 145 to 200.
                line.X2 = textOffset.X - 15;
                line.Y1 = line.Y2 = 0;
                line.StrokeThickness = this.SourceControl.Thickness;
                line.Stroke = this.SourceControl.Color.ToColor().ConvertToBrush();
                line.Stroke.Freeze();
                line.SetValue(Canvas.ZIndexProperty, 98);
                // Half the text height plus the line thickness; for example, 16-pixel text with
                // Thickness 2 puts both lines at 10.
                line.SetValue(Canvas.TopProperty, (txtSize.Height / 2) + this.SourceControl.Thickness);
                line.SnapsToDevicePixels = true;
                this._canvas.Children.Add(line);

                Line line2 = new Line();
                line2.X1 = textOffset.X + txtSize.Width + 15;
                line2.X2 = this.SourceControl.Width;
                line2.Y1 = line2.Y2 = 0;
                line2.StrokeThickness = this.SourceControl.Thickness;
                line2.Stroke = this.SourceControl.Color.ToColor().ConvertToBrush();
                line2.Stroke.Freeze();
                line2.SetValue(Canvas.ZIndexProperty, 98);
                line2.SetValue(Canvas.TopProperty, (txtSize.Height / 2) + this.SourceControl.Thickness);
                line2.SnapsToDevicePixels = true;
                this._canvas.Children.Add(line2);
            }
        }

        /// <summary>
        /// The fully centred case falls through to (0, 0), which the both-sides branch of
        /// GenerateLineGeometry does not read.
        /// </summary>
        private Point GetLineOffset(Size txtSize)
        {
            Point offset = new Point(0, 0);
            if (this.SourceControl.VerticalTextAlignment == VerticalAlignmentType.Top)
            {
                // For Top, the line sits 2 pixels below the text, for example at 18 for 16-pixel
                // text.
                offset = new Point(0, txtSize.Height + 2);
            }
            else if (this.SourceControl.VerticalTextAlignment == VerticalAlignmentType.Bottom)
            {
                // For Bottom, the line is raised by its own thickness, so it sits above the
                // caption drawn at 0.
                offset = new Point(0, -this.SourceControl.Thickness);
            }
            else if (this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Left)
            {
                offset = new Point(txtSize.Width, (txtSize.Height / 2) + this.SourceControl.Thickness);
            }
            else if (this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Right)
            {
                offset = new Point(0, (txtSize.Height / 2) + this.SourceControl.Thickness);
            }
            return offset;
        }

        /// <summary>
        /// Only X varies, so the text always starts at the top of the canvas, and left alignment
        /// keeps X at 0. For example, Width 200 and text 60 wide give an X of 70 when centred and
        /// 140 when right-aligned.
        /// </summary>
        private Point GetTextOffset(Size txtSize)
        {
            Point offset = new Point(0, 0);
            if (this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Center)
            {
                offset.X = (this.SourceControl.Width / 2) - (txtSize.Width / 2);
            }
            else if (this.SourceControl.HorizontalTextAlignment == HorizontalAlignmentType.Right)
            {
                offset.X = this.SourceControl.Width - txtSize.Width;
            }
            return offset;
        }

        void UISeparator_Loaded(object sender, RoutedEventArgs e)
        {
            this.ApplyStyle(); 
        }       
    }
}
