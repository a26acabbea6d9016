namespace Pos.Windows
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Custom class for Order.
    /// </summary>
    public partial class UIOrder
    {
        /// <summary>
        /// Defines the editModeStoryboard
        /// </summary>
        private Storyboard editModeStoryboard;

        /// <summary>
        /// Defines the isSelected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Defines the maxHeight
        /// </summary>
        private double maxHeight;

        /// <summary>
        /// Defines the maxWidth
        /// </summary>
        private double maxWidth;

        /// <summary>
        /// Defines the orderDescription
        /// </summary>
        private string orderDescription = string.Empty;

        /// <summary>
        /// Defines the _imageSource
        /// </summary>
        private ImageSource _imageSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIOrder" /> class.
        /// </summary>
        public UIOrder()
        {
            this.InitializeComponent();
            // The faint white brush is frozen once it is set up, so it cannot be changed later.
            this.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            this.Background.Opacity = 0.1;
            this.Background.Freeze();
            this.DataContext = this;

            // The storyboard is frozen so it stays immutable. A missing resource leaves it null,
            // and EditMode then does nothing.
            this.editModeStoryboard = this.Resources["EditModeStoryboard"] as Storyboard;
            if (this.editModeStoryboard != null)
            {
                this.editModeStoryboard.Freeze();
            }
        }

        /// <summary>
        /// Gets or sets the brush used when the order is selected.
        /// </summary>
        public Brush SelectedBrush { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;

                if (this.isSelected)
                {
                    this._border.Background = this.SelectedBrush;
                }
                else
                {
                    this._border.Background = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the OrderHeight.
        /// </summary>
        public double OrderHeight
        {
            get
            {
                // A zero or unset height falls back to the control's Height, which is NaN unless
                // Height was set, and caches that value on first read.
                if (this.maxHeight == 0)
                {
                    this.maxHeight = this.Height;
                }

                return this.maxHeight;
            }

            set
            {
                maxHeight = value;
                // The content is measured with unbounded space so its desired size is current when
                // the new height is announced.
                this._stackPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                this._label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                OnPropertyChanged("OrderHeight");
            }
        }

        /// <summary>
        /// Gets or sets the OrderWidth.
        /// </summary>
        public double OrderWidth
        {
            get
            {
                // Same lazy fallback as OrderHeight: a zero width takes the control's Width on
                // first read.
                if (this.maxWidth == 0)
                {
                    this.maxWidth = this.Width;
                }

                return this.maxWidth;
            }

            set
            {
                this.maxWidth = value;
                OnPropertyChanged("OrderWidth");
            }
        }

        /// <summary>
        /// Sets a value indicating whether EditMode.
        /// </summary>
        public bool EditMode
        {
            set
            {
                if (this.editModeStoryboard == null)
                {
                    return;
                }

                if (value)
                {
                    // The true argument makes the storyboard controllable, which Stop needs in
                    // order to halt it on this control.
                    this.editModeStoryboard.Begin(this, true);
                }
                else
                {
                    this.editModeStoryboard.Stop(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ImageSource.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                return this._imageSource;
            }

            set
            {
                this._imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        /// <summary>
        /// Gets or sets the OrderDescription.
        /// </summary>
        public string OrderDescription
        {
            get
            {
                return this.orderDescription;
            }

            set
            {
                this.orderDescription = value;
                OnPropertyChanged("OrderDescription");
            }
        }
    }
}
