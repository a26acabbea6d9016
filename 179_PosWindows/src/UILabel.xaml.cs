/*
 * Shows a LabelControl's text and styling as a WPF control placed on a Canvas. Assigning
 * SourceControl copies its size, position, border, font style and alignment onto this control and
 * its inner text block. It then raises change notifications so the XAML bindings on the
 * SourceControl* properties read the new values. Width, Height, Left and Top read or write through
 * to the LabelControl. DataContext is the control itself, so those bindings resolve against its
 * own properties.
 */
using System.Windows;
using System.Windows.Controls;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UILabel.xaml
    /// </summary>
    public partial class UILabel : BaseUserControl, IUIControl
    {
        /// <summary>
        /// Set by the constructor right after InitializeComponent; the accessors below use
        /// SourceControl without a null check.
        /// </summary>
        private LabelControl _sourceControl;

        #region Properties

        /// <summary>
        /// Hides the inherited Height so every write is also stored on the LabelControl, cast to
        /// short with the fraction dropped: 30.7 is stored as 30.
        /// </summary>
        public double Height
        {
            get { return base.Height; }
            set
            {
                base.Height = value;
                SourceControl.Height = (short)(base.Height);
            }
        }

        public short Left
        {
            get { return SourceControl.Left; }
            set { SourceControl.Left = value; }
        }

        public UIPanel ParentPanel { get; set; }

        public LabelControl SourceControl
        {
            get
            {
                return _sourceControl;
            }
            set
            {
                // The field must be assigned before BindVisualAttributes, which reads it.
                _sourceControl = value;
                BindVisualAttributes();

                // The SourceControl* properties are computed with no backing fields, so only these
                // notifications make bindings read them again.
                OnPropertyChanged("SourceControl");
                OnPropertyChanged("SourceControlBackgroundColor");
                OnPropertyChanged("SourceControlBorderColor");
                OnPropertyChanged("SourceControlFontFamily");
                OnPropertyChanged("SourceControlFontSize");
                OnPropertyChanged("SourceControlText");
                OnPropertyChanged("SourceControlTextColor");
            }
        }

        /// <summary>
        /// Each read builds a new brush from the LabelControl's current color.
        /// </summary>
        public System.Windows.Media.Brush SourceControlBackgroundColor => SourceControl.BackgroundColor.ToColor().ConvertToBrush();

        public System.Windows.Media.Brush SourceControlBorderColor => SourceControl.BorderColor.ToColor().ConvertToBrush();

        public string SourceControlFontFamily => SourceControl.Font.Name;

        public float SourceControlFontSize => SourceControl.Font.Size;

        public string SourceControlText => SourceControl.Text;

        public System.Windows.Media.Brush SourceControlTextColor => SourceControl.TextColor.ToColor().ConvertToBrush();

        /// <summary>
        /// Write-only. When the text was bound through a dynamic binding, the text block follows
        /// that binding rather than SourceControlText.
        /// </summary>
        public string Text
        {
            set
            {
                SourceControl.Text = value;

                OnPropertyChanged("SourceControl");
                OnPropertyChanged("SourceControlText");
            }
        }

        public short Top
        {
            get { return SourceControl.Top; }
            set { SourceControl.Top = value; }
        }

        /// <summary>
        /// Like Height, writes are stored on the LabelControl as a truncated short.
        /// </summary>
        public double Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                SourceControl.Width = (short)(base.Width);
            }
        }

        #endregion

        #region Constructor

        public UILabel(LabelControl label)
        {
            // InitializeComponent must run first because it creates _textBlock and _outerBorder,
            // which BindVisualAttributes uses.
            InitializeComponent();
            DataContext = this;
            SourceControl = label;
        }

        #endregion

        #region Non-public methods

        /// <summary>
        /// Width and Height go through the setters above, which write the same values back to the
        /// LabelControl.
        /// </summary>
        private void BindVisualAttributes()
        {
            Width = SourceControl.Width;
            Height = SourceControl.Height;

            // Canvas attached properties position this control when its parent is a Canvas.
            SetValue(Canvas.LeftProperty, (double)SourceControl.Left);
            SetValue(Canvas.TopProperty, (double)SourceControl.Top);

            // A binding is created only when the label text refers to a live value; otherwise the
            // text is bound to SourceControlText.
            var textBinding = DynamicBindingHelper.CreateDynamicBinding(SourceControl.Text);

            // If the label is bound, use the binding on the Text attribute
            if (textBinding != null)
                _textBlock.SetBinding(TextBlock.TextProperty, textBinding);
            else
                _textBlock.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("SourceControlText"));

            _outerBorder.CornerRadius = new CornerRadius((double)SourceControl.CornerRadius);
            _outerBorder.BorderThickness = new Thickness(SourceControl.BorderThickness);

            // Bold and italic are only ever set here, never cleared.
            if (_sourceControl.Font.Bold)
                _textBlock.FontWeight = FontWeights.Bold;

            if (_sourceControl.Font.Italic)
                _textBlock.FontStyle = FontStyles.Italic;

            // Alignment values outside these three cases leave the text block's alignment as it
            // was.
            switch (_sourceControl.HorizontalTextAlignment)
            {
                case HorizontalAlignmentType.Center:
                    _textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    break;
                case HorizontalAlignmentType.Left:
                    _textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    break;
                case HorizontalAlignmentType.Right:
                    _textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    break;
            }

            switch (_sourceControl.VerticalTextAlignment)
            {
                case VerticalAlignmentType.Center:
                    _textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    break;
                case VerticalAlignmentType.Top:
                    _textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    break;
                case VerticalAlignmentType.Bottom:
                    _textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    break;
            }
        }

        #endregion

    }
}
