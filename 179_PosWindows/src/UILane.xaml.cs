using Syrator.Windows;
using Pos.State;
using Pos.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Pos.Windows
{
    /// <summary>
    /// A control for displaying parties and waiting orders in an expander or a column layout.
    /// </summary>
    public partial class UILane : BaseUserControl, INotifyPropertyChanged, IUIControl
    {
        #region Fields

        private BitmapSource _deliveryImageSource;
        private System.Windows.Media.SolidColorBrush _editModeBrush;
        private BitmapSource _imageSource;
        private System.Windows.Media.SolidColorBrush _labelBrush;
        private Lane _lane;
        private LaneState _laneState;
        private BitmapSource _mobileImageSource;
        private BitmapSource _phoneImageSource;
        private LaneControl _sourceControl;
        private BitmapSource _webImageSource;

        /// <summary>
        /// The brush used to highlight the selected order.
        /// </summary>
        private readonly RadialGradientBrush _selectedBrush = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(128, 255, 255, 255), System.Windows.Media.Color.FromArgb(64, 255, 255, 255));

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UILane"/> class.
        /// </summary>
        /// <param name="laneControl">The lane control this instance displays.</param>
        public UILane(LaneControl laneControl)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.SourceControl = laneControl;
            // Freezing lets the shared selection brush be handed to every tile without per-tile
            // change tracking.
            this._selectedBrush.Freeze();
            // Left clicks are marked handled so they do not bubble to the parent panel.
            this.MouseLeftButtonDown += this.UILane_MouseLeftButtonDown;
            this.Loaded += this.UILane_Loaded;
            this.SizeChanged += this.UILane_SizeChanged;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the current party.
        /// </summary>
        public Party CurrentParty { get; set; }

        /// <summary>
        /// Gets or sets the height of the lane and its source control.
        /// </summary>
        public new double Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
                // The value is narrowed to short for the source control. Fractional sizes are
                // truncated and values above 32767 overflow.
                this._sourceControl.Height = (short)base.Height;
            }
        }

        /// <summary>
        /// Gets the lane style of the source control.
        /// </summary>
        public LaneStyleType LaneStyle
        {
            get
            {
                return this.SourceControl.LaneStyle;
            }
        }

        /// <summary>
        /// Gets or sets the left position of the source control.
        /// </summary>
        public short Left
        {
            get
            {
                return this._sourceControl.Left;
            }
            set
            {
                this._sourceControl.Left = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent panel.
        /// </summary>
        public IControlClickHandler ParentPanel { get; set; }

        /// <summary>
        /// Gets or sets the source control and binds its visual attributes.
        /// </summary>
        public LaneControl SourceControl
        {
            get
            {
                return this._sourceControl;
            }
            set
            {
                this._sourceControl = value;
                this.BindVisualAttributes();
            }
        }

        /// <summary>
        /// Gets the border brush of the source control.
        /// </summary>
        public System.Windows.Media.Brush SourceControlBorderColor
        {
            get
            {
                return Utility.ConvertToBrush(this._sourceControl.BorderColor.ToColor());
            }
        }

        /// <summary>
        /// Gets or sets the top position of the source control.
        /// </summary>
        public short Top
        {
            get
            {
                return this._sourceControl.Top;
            }
            set
            {
                this._sourceControl.Top = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the lane and its source control.
        /// </summary>
        public new double Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                this._sourceControl.Width = (short)base.Width;
            }
        }

        #endregion // Properties

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Occurs when the UILane is displayed
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> containing the event data.</param>
        private void UILane_Loaded(object sender, RoutedEventArgs e)
        {
            this.Update();

            // Hide more if there are no columns/rows to display
            if (!this.SourceControl.ShowExpander)
            {
                _showMoreBtn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Occurs when this instance receives mouse input.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> containing the event data.</param>
        private void UILane_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Stops this event from being passed onto higher parents.
            e.Handled = true;
        }

        /// <summary>
        /// Occurs when this instance is resized.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> containing the event data.</param>
        private void UILane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Update();
        }

        #endregion // Event Handlers

        /// <summary>
        /// Applies the gradient style to a lane.
        /// </summary>
        /// <param name="backgroundBrush">The background brush.</param>
        private void ApplyGradientStyle(System.Windows.Media.SolidColorBrush backgroundBrush)
        {
            System.Windows.Media.LinearGradientBrush gradientBrush = new System.Windows.Media.LinearGradientBrush();
            gradientBrush.StartPoint = new System.Windows.Point(0.5, 0);
            gradientBrush.EndPoint = new System.Windows.Point(0.5, 1);
            var originalColor = System.Drawing.Color.FromArgb(backgroundBrush.Color.A, backgroundBrush.Color.R, backgroundBrush.Color.G, backgroundBrush.Color.B);
            System.Drawing.Color lightColor;
            System.Drawing.Color darkColor = originalColor;
            // Pure black cannot be brightened by a multiplier, so a fixed grey at the lane's
            // opacity is used as the light stop instead.
            if (originalColor.R == 0 && originalColor.G == 0 && originalColor.B == 0)
            {
                lightColor = System.Drawing.Color.FromArgb((byte)(255.0 * this.SourceControl.Opacity), 96, 96, 96);
            }
            else
            {
                lightColor = RGBHSL.ModifyBrightness(originalColor, 1.3);
                darkColor = RGBHSL.ModifyBrightness(originalColor, 0.8);
            }
            gradientBrush.GradientStops.Add(new System.Windows.Media.GradientStop(Utility.ConvertColor(lightColor), 0));
            gradientBrush.GradientStops.Add(new System.Windows.Media.GradientStop(Utility.ConvertColor(darkColor), 1));
            gradientBrush.Freeze();
            // The brush is set on the ClippingBorder's own Background property rather than the
            // base one. The flat style assigns Background directly.
            _outerBorder.SetValue(ClippingBorder.BackgroundProperty, gradientBrush);
        }

        /// <summary>
        /// Applies the lane style.
        /// </summary>
        private void ApplyLaneStyle()
        {
            // The lane's Opacity, between 0 and 1, becomes the alpha of the background. For
            // example, 0.5 gives alpha 127.
            System.Windows.Media.SolidColorBrush backgroundBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(255.0 * this.SourceControl.Opacity), this.SourceControl.BackgroundColor.R, this.SourceControl.BackgroundColor.G, this.SourceControl.BackgroundColor.B));
            backgroundBrush.Freeze();

            // The edit-mode alert colour is always fully opaque, whatever the lane opacity is.
            this._editModeBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.SourceControl.AlertBorderColor.R, this.SourceControl.AlertBorderColor.G, this.SourceControl.AlertBorderColor.B));
            this._editModeBrush.Freeze();

            if (this.LaneStyle == LaneStyleType.Shaded)
            {
                this.ApplyShadedStyle(backgroundBrush);
            }
            else if (this.LaneStyle == LaneStyleType.Gradient)
            {
                this.ApplyGradientStyle(backgroundBrush);
            }
            else if (this.LaneStyle == LaneStyleType.Flat)
            {
                this._outerBorder.Background = backgroundBrush;
            }
        }

        /// <summary>
        /// Applies the shaded style to a lane
        /// </summary>
        /// <param name="backgroundBrush">The background brush.</param>
        private void ApplyShadedStyle(System.Windows.Media.SolidColorBrush backgroundBrush)
        {
            // Radial Gradient Brush for Shaded Style
            ColorHSL backgroundHSL = Utility.RGBtoHSL(backgroundBrush.Color);

            // Lightness is multiplied and truncated to short. This light brush is built but not
            // used in the gradient below.
            backgroundHSL.L = (short)(backgroundHSL.L * 1.25);
            System.Windows.Media.Color lightColor = Utility.HSLtoRGB(backgroundHSL);
            System.Windows.Media.SolidColorBrush lightBG = new System.Windows.Media.SolidColorBrush(lightColor);
            lightBG.Freeze();

            backgroundHSL = Utility.RGBtoHSL(backgroundBrush.Color);
            backgroundHSL.L = (short)(backgroundHSL.L * 0.75);
            System.Windows.Media.Color midColor = Utility.HSLtoRGB(backgroundHSL);

            RadialGradientBrush radialGradientBrush = new RadialGradientBrush();
            radialGradientBrush.RadiusX = 1.05605;
            radialGradientBrush.RadiusY = 1;
            radialGradientBrush.Center = new System.Windows.Point(0.495396, 1.05418);
            radialGradientBrush.GradientOrigin = new System.Windows.Point(0.495396, 1.05418);

            radialGradientBrush.GradientStops = new GradientStopCollection();
            // GradientStops are sorted by offset, so the result runs base colour, then the darker
            // band from 0.40 to 0.65, then base colour again. The centre is just below the bottom,
            // which gives a curved dark band.
            radialGradientBrush.GradientStops.Add(new GradientStop(midColor, 0.40));
            radialGradientBrush.GradientStops.Add(new GradientStop(midColor, 0.65));
            radialGradientBrush.GradientStops.Add(new GradientStop(backgroundBrush.Color, 0));
            radialGradientBrush.GradientStops.Add(new GradientStop(backgroundBrush.Color, 1));
            radialGradientBrush.Freeze();

            _outerBorder.SetValue(ClippingBorder.BackgroundProperty, radialGradientBrush);
        }

        /// <summary>
        /// Sets the visual style properties of this lane defining the shape, size, and position of the lane.
        /// </summary>
        private void BindVisualAttributes()
        {
            // These setters also write back into the source control through the overridden Width
            // and Height.
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;

            this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
            this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);

            this._outerBorder.CornerRadius = new System.Windows.CornerRadius(this.SourceControl.CornerRadius);

            this.ApplyLaneStyle();

            this._labelBrush = (System.Windows.Media.SolidColorBrush)Utility.ConvertToBrush(this.SourceControl.TextColor.ToColor());
            this._labelBrush.Freeze();
            this._noOrdersLabel.Foreground = this._labelBrush;
        }

        /// <summary>
        /// Checks to see if any parties passed in have an order currently being modified.
        /// It will then apply the applicable coloring to denote no orders or orders being modified.
        /// </summary>
        /// <param name="parties">A list of parties</param>
        private void CheckEditModeOrders(List<Party> parties)
        {
            if (parties == null)
            {
                return;
            }

            foreach (Party party in parties)
            {
                // Only the first order of each party is checked for edit mode.
                Order order = party.Orders.Values.FirstOrDefault();
                if (order?.FutureOrder != null && order.FutureOrder.IsBeingEdited)
                {
                    this._showMoreBtn.Foreground = _editModeBrush;
                    this._innerBorder.BorderBrush = _editModeBrush;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the image to display with the lane.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <param name="defaultResourceName">Name of the default resource.</param>
        /// <returns>BitmapSource with the lane's picture.</returns>
        private BitmapSource GetImage(int imageId, string defaultResourceName)
        {
            BitmapSource imageSource = null;

            // An image id of 0 means no custom image is set, so the embedded default resource is
            // used.
            if (imageId != 0)
            {
                imageSource = ImageProvider.Instance.GetImageAsBitmapSource(imageId);
            }

            if (imageSource == null)
            {
                using (Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(defaultResourceName))
                {
                    ImageSourceConverter converter = new ImageSourceConverter();
                    imageSource = converter.ConvertFrom(iconStream) as BitmapSource;
                    iconStream.Close();
                }
                // Frozen bitmaps can be shared across every tile without copying per change
                // notification.
                imageSource.Freeze();
            }
            return imageSource;
        }

        /// <summary>
        /// Handles the Click event of the Show More button.
        /// This method will show the LookupOrderWindow.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnShowMoreButtonClick(object sender, RoutedEventArgs e)
        {
            // Open up the Open Orders Window
            LookupOrderWindow openOrdersWindow = new LookupOrderWindow();
            // Parties are refreshed only when the lookup window closes with a true result.
            if (openOrdersWindow.ShowDialog() == true)
            {
                this.UpdateParties();
            }
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonDown event of the Order instance of the UI Lane
        /// When an order is clicked, it will as be the current selected order.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Order_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            UIOrder uiOrder = sender as UIOrder;
            if (uiOrder != null)
            {
                Party party = uiOrder.Tag as Party;
                if (party != null && !uiOrder.IsSelected)
                {
                    // Clicks on a tile that is already selected are not handled here, so they pass
                    // through to the tile.
                    e.Handled = true;

                    // Set party as the current party and display as appropriate.
                    PartyController.SetCurrent(party);
                }
            }
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update()
        {
            ClientInterface ci = PosWindowsClient.ClientInterface;

            // The old id is remembered so that the images are only reloaded when the current lane
            // actually changes. A first run counts as a change from 0.
            var oldLaneId = this._lane == null ? 0 : this._lane.Id;

            this._lane = ci.Lanes.GetById(ci.CurrentLaneId);
            if (this._lane != null)
            {
                this._laneState = ci.GetLaneState(ci.CurrentLaneId);

                if (this._lane.Id != oldLaneId)
                {
                    // UpdateImages also calls UpdateParties, so on a lane change the parties are
                    // refreshed twice.
                    this.UpdateImages();
                }
                this.UpdateParties();

                // Get number of orders
                int numOrders;
                // The open order count is read under the client lock, since lane state may be
                // changed by other threads.
                lock (ci.LockObject)
                {
                    numOrders = this._laneState.GetOpenOrderCount();
                }

                // Handle no orders display
                if (numOrders == 0)
                {
                    if (this._noOrdersLabel.Visibility != Visibility.Visible)
                    {
                        this._noOrdersLabel.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (this._noOrdersLabel.Visibility != Visibility.Collapsed)
                    {
                        this._noOrdersLabel.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the images used to display orders in the lane.
        /// </summary>
        private void UpdateImages()
        {
            if (this._lane != null)
            {
                this._imageSource = this.GetImage(this._lane.ImageId, "Pos.Windows.Resources.OrderTicket.png");
                this._phoneImageSource = this.GetImage(this._lane.PhoneInImageId, "Pos.Windows.Resources.Phone.png");
                this._mobileImageSource = this.GetImage(this._lane.PortalMobileImageId, "Pos.Windows.Resources.PortalMobile.png");
                this._deliveryImageSource = this.GetImage(this._lane.DeliveryImageId, "Pos.Windows.Resources.Delivery.png");
                this._webImageSource = this.GetImage(this._lane.OnlineOrderImageId, "Pos.Windows.Resources.World.png");
                this.UpdateParties();
            }
        }

        /// <summary>
        /// Updates the parties displayed in the lane.
        /// </summary>
        private void UpdateParties()
        {
            // Set back to normal colors before re-checking
            if (!object.Equals(this._showMoreBtn.Foreground, this._labelBrush))
            {
                this._innerBorder.BorderBrush = null;
                this._showMoreBtn.Foreground = this._labelBrush;
            }

            ClientInterface localClientInterface = PosWindowsClient.ClientInterface;

            bool mustCreateNewScrollViewContent = false;
            // Index of first displayed order card.
            int firstDisplayedOrderIndex = 0;

            Employee currentEmployee = localClientInterface.CurrentEmployee;
            bool training = currentEmployee != null && localClientInterface.IsEmployeeTraining(currentEmployee.Id);

            // Only open parties are shown, and only those in the same training mode as the current
            // employee. A party flagged New appears only when IsNew holds for this terminal.
            List<Party> parties = _laneState.GetPartiesByCreatedTime()
                .Where(p => !p.Closed && p.Training == training && (!p.New || p.IsNew(localClientInterface.CurrentTerminalId)))
                .ToList();

            // ScrollView content must be replaced if number of parties changed
            if (this._mainGrid.Children.Count != parties.Count)
            {
                mustCreateNewScrollViewContent = true;
                this._mainGrid.ColumnDefinitions.Clear();
                this._mainGrid.RowDefinitions.Clear();
                this._mainGrid.Children.Clear();
            }

            // Determine if horizontal or vertical layout
            if (this.Width > this.Height)
            {
                // Default values - for maximized horizontal lanes
                int minOrderWidth = 70;
                // Column count is capped by how many 70-pixel tiles fit across the grid plus the
                // space the more button would take. For example, 500 + 60 = 560 pixels gives 560 /
                // 70 = 8 columns, so 10 parties show 8 tiles and 3 parties show 3.
                int numColumns = parties.Count <= ((int)(this._mainGrid.ActualWidth + this._showMoreBtn.ActualWidth) / minOrderWidth) ? parties.Count : (int)(this._mainGrid.ActualWidth + this._showMoreBtn.ActualWidth) / minOrderWidth;
                // This starts at the more button's width so that, when the button is hidden, its
                // space is shared among the tiles. It is set to zero when the button is shown.
                int widthOfparty = (int)this._showMoreBtn.ActualWidth;

                if (this.SourceControl.ShowExpander)
                {
                    // Hide or Show _showMoreBtn depending on number of parties and if the screen has room to display the parties
                    if (parties.Count <= numColumns)
                    {
                        this._showMoreBtn.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this._showMoreBtn.Visibility = Visibility.Visible;
                        widthOfparty = 0;
                    }

                    // Find and display the active order given the max amount than can be displayed
                    for (int i = 0; i < parties.Count; i++)
                    {
                        if (PartyController.GetCurrent() == parties[i])
                        {
                            // This scrolls the window so the current party is the last visible
                            // tile. For example, with 5 columns and the current party at index 7,
                            // tiles 3 through 7 are shown. When the current party already fits,
                            // the window starts at 0.
                            firstDisplayedOrderIndex = (i - numColumns + 1 < 0) ? 0 : i - numColumns + 1;
                            break;
                        }
                    }
                }
                else
                {
                    // This is horizontal - set the width limit to zero
                    minOrderWidth = 0;
                    // Without the expander there is no overflow button, so the lane's MaximumSize
                    // caps the tile count instead of the available width. Any parties beyond that
                    // cap are not shown.
                    numColumns = parties.Count < _lane.MaximumSize ? parties.Count : _lane.MaximumSize;
                }

                // The loop walks a window of numColumns parties starting at the first displayed
                // index. The index can run past the end of the list, which is why it is checked
                // below.
                for (int i = firstDisplayedOrderIndex; i < numColumns + firstDisplayedOrderIndex; ++i)
                {
                    // party name and width
                    if (i >= parties.Count)
                    {
                        continue;
                    }
                    string partyName = PosWindowsClient.ClientInterface.GetPartyName(parties[i]);
                    // Each column gets an equal share of the width, but never less than
                    // minOrderWidth. For example, (500 + 60) / 4 = 140 gives 140, while (500 + 0)
                    // / 10 = 50 is raised to 70. In the non-expander branch minOrderWidth is 0, so
                    // the share is used as is.
                    var widthLimit = ((this._mainGrid.ActualWidth + widthOfparty) / numColumns) > minOrderWidth ? (this._mainGrid.ActualWidth + widthOfparty) / numColumns : minOrderWidth;

                    if (mustCreateNewScrollViewContent)
                    {
                        ColumnDefinition col = new ColumnDefinition();
                        col.MaxWidth = widthLimit;
                        this._mainGrid.ColumnDefinitions.Add(col);

                    }

                    // The child index and the grid column are both relative to the window, so the
                    // first visible tile always sits in column 0 and at child 0.
                    this.UpdateParty(mustCreateNewScrollViewContent, i - firstDisplayedOrderIndex, parties[i], partyName, i - firstDisplayedOrderIndex, true, widthLimit);
                }
            }
            else
            {
                // Default values - for maximized vertical lanes
                int minOrderHeight = 50;
                // This uses the same capping rule as the horizontal layout, with 50-pixel rows
                // measured against the grid height plus the more button's height.
                int numRows = parties.Count <= ((int)(this._mainGrid.ActualHeight + this._showMoreBtn.ActualHeight) / minOrderHeight) ? parties.Count : (int)(this._mainGrid.ActualHeight + this._showMoreBtn.ActualHeight) / minOrderHeight;
                int heightOfparty = (int)this._showMoreBtn.ActualHeight;

                if (this.SourceControl.ShowExpander)
                {
                    // Hide or Show _showMoreBtn depending on number of parties and if the screen has room to display the parties
                    if (parties.Count <= numRows)
                    {
                        this._showMoreBtn.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        heightOfparty = 0;
                        this._showMoreBtn.Visibility = Visibility.Visible;
                        // In the vertical layout the more button moves from the right-hand column
                        // to the bottom row under the tiles, stretches across the width, and gets
                        // a fixed 40-pixel height.
                        this._showMoreBtn.SetValue(Grid.RowProperty, 1);
                        this._showMoreBtn.SetValue(Grid.ColumnProperty, 0);
                        this._showMoreBtn.Width = double.NaN;
                        this._showMoreBtn.Height = 40;
                    }

                    // Find and display the active order given the max amount than can be displayed
                    for (int i = 0; i < parties.Count; i++)
                    {
                        if (PartyController.GetCurrent() == parties[i])
                        {
                            firstDisplayedOrderIndex = (i - numRows + 1 < 0) ? 0 : i - numRows + 1;
                            break;
                        }
                    }
                }
                else
                {
                    // This is vertical - set the height limit to zero
                    minOrderHeight = 0;
                    numRows = parties.Count < _lane.MaximumSize ? parties.Count : _lane.MaximumSize;
                }

                // Unlike the horizontal loop, this loop does not check the index against
                // parties.Count, so the window must stay within the list.
                for (int i = firstDisplayedOrderIndex; i < numRows + firstDisplayedOrderIndex; ++i)
                {
                    // party name and Height
                    string partyName = parties[i].Orders.Values.FirstOrDefault()?.Name;
                    // The row height follows the same rule as the column width: an equal share of
                    // the height, never below minOrderHeight.
                    var heightLimit = ((this._mainGrid.ActualHeight + heightOfparty) / numRows) > minOrderHeight ? (this._mainGrid.ActualHeight + heightOfparty) / numRows : minOrderHeight;

                    if (mustCreateNewScrollViewContent)
                    {
                        RowDefinition row = new RowDefinition();
                        row.MaxHeight = heightLimit;
                        this._mainGrid.RowDefinitions.Add(row);
                    }

                    this.UpdateParty(mustCreateNewScrollViewContent, i - firstDisplayedOrderIndex, parties[i], partyName, i - firstDisplayedOrderIndex, false, heightLimit);
                }
            }
            // Check for orders being edited
            CheckEditModeOrders(parties);
        }

        /// <summary>
        /// Updates an order UI object instance with the data of a party.
        /// </summary>
        /// <param name="create">if set to <c>true</c> [create].</param>
        /// <param name="index">The index.</param>
        /// <param name="party">The party.</param>
        /// <param name="partyName">Name of the party.</param>
        /// <param name="gridLocation">The grid location.</param>
        /// <param name="isRow">if set to <c>true</c> [is row].</param>
        /// <param name="sizeLimit">The size limit.</param>
        private void UpdateParty(bool create, int index, Party party, string partyName, int gridLocation, bool isRow, double sizeLimit)
        {
            UIOrder order = null;

            // Attempt to retrieve the UIOrder whether creating a new one or not
            if (!create && _mainGrid.Children.Count > index)
            {
                // When content is not being rebuilt, the tile at the same child index is reused.
                // If that child is not a UIOrder, a new one is created instead.
                order = this._mainGrid.Children[index] as UIOrder;
            }

            // Create new UIOrder only if needed
            if (order == null || create)
            {
                order = new UIOrder();
                order.SelectedBrush = this._selectedBrush;
                order.PreviewMouseLeftButtonDown += this.Order_PreviewMouseLeftButtonDown;

                order.FontFamily = new System.Windows.Media.FontFamily(this.SourceControl.Font.Name);
                order.FontSize = this.SourceControl.Font.Size;
                order.FontStyle = this.SourceControl.Font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
                order.FontWeight = this.SourceControl.Font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            }

            order.Foreground = this._labelBrush;
            order.EditMode = false;

            // A party with no orders keeps a tile with default colours but no image, name or tag,
            // so clicking it does not select anything.
            if (party.Orders.Count == 0)
            {
                order.ImageSource = null;
                order.OrderDescription = null;
                order.Tag = null;
                order.IsSelected = false;
                order.SetValue(isRow ? Grid.ColumnProperty : Grid.RowProperty, gridLocation);
                if (create)
                {
                    this._mainGrid.Children.Add(order);
                }
                return;
            }

            Order firstOrder = party.Orders.Values.FirstOrDefault();
            Destination destination = PosWindowsClient.ClientInterface.Destinations.GetById(firstOrder.DestinationId);

            // Delivery takes priority over the source icons. Orders that are not future orders
            // always use the general ticket image, whatever their source.
            if (destination != null && destination.IsDelivery && this._deliveryImageSource != null)
            {
                order.ImageSource = this._deliveryImageSource;
            }
            else if (firstOrder.FutureOrder == null)
            {
                order.ImageSource = this._imageSource;
            }
            else if (firstOrder.Source == OrderSource.Register && this._phoneImageSource != null)
            {
                order.ImageSource = this._phoneImageSource;
            }
            else if ((firstOrder.Source == OrderSource.CustomerPortal || firstOrder.Source == OrderSource.WebService) && this._webImageSource != null)
            {
                order.ImageSource = this._webImageSource;
            }
            else if ((firstOrder.Source == OrderSource.CustomerPortalMobile || firstOrder.Source == OrderSource.MobileApp) && this._mobileImageSource != null)
            {
                order.ImageSource = this._mobileImageSource;
            }
            else
            {
                order.ImageSource = this._imageSource;
            }

            // Check if order is being edited
            if ((firstOrder.FutureOrder != null) && firstOrder.FutureOrder.IsBeingEdited)
            {
                // The lane border and the more button are highlighted here as well, so a hidden
                // edited tile still marks the lane. CheckEditModeOrders repeats this over every
                // party, including ones outside the visible window.
                this._showMoreBtn.Foreground = _editModeBrush;
                order.Foreground = _editModeBrush;
                this._innerBorder.BorderBrush = _editModeBrush;
                order.EditMode = true;
            }

            // Align item
            order.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            order.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // Set the description and tag (party)
            order.OrderDescription = partyName;
            order.Tag = party;

            // prevent two unneccessary calculations of the font size
            if (!isRow)
            {
                order.OrderHeight = sizeLimit;
                order.OrderWidth = this.ActualWidth;
            }
            else
            {
                // The width is compared before it is assigned, so that the font-fitting loop below
                // runs only when the column width actually changed.
                bool sizeChanged = order.OrderWidth != sizeLimit;

                order.OrderHeight = this.ActualHeight;
                order.OrderWidth = sizeLimit;

                if (sizeChanged)
                {
                    //Check if text should be smaller or not
                    System.Windows.Media.FormattedText formattedText = new System.Windows.Media.FormattedText(
                        partyName, //String to be shown
                        CultureInfo.CurrentCulture, //Culture
                        FlowDirection.LeftToRight, //Direction
                        new System.Windows.Media.Typeface(this.SourceControl.Font.Name), //Font Family ie "Arial"
                        order.FontSize, //Font size
                        new System.Windows.Media.SolidColorBrush(Colors.White), //Color
                        System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);

                    // The font is shrunk by 1 until the name fits the column. If the name has a
                    // space, the loop stops early once the longer of the first word and the rest
                    // fits, since the tile can wrap onto two lines.
                    while (formattedText.Width > sizeLimit)
                    {

                        // If text can be broken down into 2 words, do it an see if it can fit
                        // If text can not be divided into two words OR it doesn't work, lower the size by 1
                        // try again with new settings.

                        if (partyName.Contains(" "))
                        {
                            string firstWord = partyName.Substring(0, partyName.IndexOf(" "));
                            string secondWord = partyName.Substring(partyName.IndexOf(" ") + 1);

                            formattedText = new System.Windows.Media.FormattedText(
                                firstWord.Length > secondWord.Length ? firstWord : secondWord, //String to be shown
                                CultureInfo.CurrentCulture, //Culture
                                FlowDirection.LeftToRight, //Direction
                                new System.Windows.Media.Typeface(this.SourceControl.Font.Name), //Font Family ie "Arial"
                                order.FontSize, //Font size
                                new System.Windows.Media.SolidColorBrush(Colors.White), //Color
                                System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);
                            if (formattedText.Width < sizeLimit)
                            {
                                break;
                            }
                        }

                        // Stopping at zero keeps the loop from setting a zero or negative font
                        // size when even size 1 text is wider than the column.
                        double fontSize = order.FontSize - 1;

                        if (fontSize <= 0)
                        {
                            break;
                        }

                        order.FontSize = fontSize;

                        formattedText = new System.Windows.Media.FormattedText(
                            partyName, //String to be shown
                            CultureInfo.CurrentCulture, //Culture
                            FlowDirection.LeftToRight, //Direction
                            new System.Windows.Media.Typeface(this.SourceControl.Font.Name), //Font Family ie "Arial"
                            order.FontSize, //Font size
                            new System.Windows.Media.SolidColorBrush(Colors.White), //Color
                            System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    }
                }
            }

            if (CurrentParty != null && party.Id == this.CurrentParty.Id)
            {
                order.IsSelected = true;
            }
            else
            {
                order.IsSelected = false;
            }

            // A tile is placed by column in rows layout and by row in columns layout. gridLocation
            // is relative to the visible window.
            order.SetValue(isRow ? Grid.ColumnProperty : Grid.RowProperty, gridLocation);

            // Reused tiles are already children of the grid, so only new tiles are added. The
            // child index has to match the window position used when reading them back.
            if (create)
            {
                this._mainGrid.Children.Add(order);
            }
        }

        #endregion
    }
}
