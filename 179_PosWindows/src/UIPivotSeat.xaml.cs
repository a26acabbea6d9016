namespace Pos.Windows
{
    using Syrator.Windows;
    using Controls.Classes;
    using Helper;
    using Pos;
    using Pos.State;
    using Pos.Windows.Controls.Classes;
    using Pos.Windows.Interfaces;
    using Settings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class UIPivotSeat : BaseUserControl, INotifyPropertyChanged, IUIControl
    {
        #region Members

        /// <summary>
        /// The list that holds the seat buttons
        /// </summary>
        private readonly List<UISeatPanelButton> _buttons = new List<UISeatPanelButton>();

        /// <summary>
        /// The current seat page
        /// </summary>
        private int _currentSeatPage;

        /// <summary>
        ///  The next navigation button.
        /// </summary>
        private Button _scrollNext;

        /// <summary>
        /// The previous navigation button. 
        /// </summary>
        private Button _scrollPrev;

        /// <summary>
        /// A dictionary of seat pages.
        /// </summary>
        private readonly Dictionary<int, List<UISeatPanelButton>> _seatPanelPages = new Dictionary<int, List<UISeatPanelButton>>();

        /// <summary>
        /// The source control that we are using to build this group of seats.
        /// </summary>
        private PivotSeatControl _sourceControl;

        /// <summary>
        /// Click event
        /// </summary>
        public EventHandler ButtonClick;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the fonts custom family.
        /// </summary>
        public FontFamily CustomFontFamily
        {
            get
            {
                FontFamilyConverter converter = new FontFamilyConverter();
                // The family name comes from the source control's button template, so reading this
                // before SourceControl is set throws.
                return (FontFamily)converter.ConvertFromString(this.SourceControl.ButtonTemplate.Font.Name);
            }
        }

        /// <summary>
        /// Gets or sets the height of the control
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
                // Writes back to the source control, truncated to short, so the saved layout
                // follows runtime resizing; the setter needs a source control to exist.
                this._sourceControl.Height = (short)base.Height;
            }
        }

        /// <summary>
        /// Gets or sets the Left start point of the UISeatPanel.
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
        /// The parent panel of this seat panel view.
        /// </summary>
        public IControlClickHandler ParentPanel { get; set; }

        /// <summary>
        /// Gets or sets the settings SeatPivot that holds all visual attributes for the seat panel.
        /// </summary>
        public PivotSeatControl SourceControl
        {
            get
            {
                return this._sourceControl;
            }

            set
            {
                this._sourceControl = value;

                // Every assignment re-applies size, position, colours and the shaded scroll-button
                // style.
                this.BindVisualAttributes();
            }
        }

        /// <summary>
        /// Gets or sets the top start point of the UISeatPanel.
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
        /// Gets or sets the width of the control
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

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the UIPivotSeat class.
        /// </summary>
        /// <param name="pivotSeatControl">SeatPivot.</param>
        public UIPivotSeat(PivotSeatControl pivotSeatControl)
        {
            this.InitializeComponent();
            this._scrollNext = this._seatPanelScrollNext;
            this._scrollPrev = this._seatPanelScrollPrev;
            this.DataContext = this;

            this.SourceControl = pivotSeatControl;
            // The handler is never removed, so this control keeps rebuilding its pages on every
            // CurrentSeat change for as long as the order manager lives.
            OrderController.OrderManager.PropertyChanged += (o, e) =>
            {
                if (e.PropertyName == "CurrentSeat")
                {
                    this.Update();
                }
            };

            this.Loaded += this.OnLoaded;

        }

        #endregion

        #region Methods

        /// <summary>
        /// Method that sets the sorting and framing shadows for a rounded control
        /// </summary>
        /// <param name="borderBrush">border color of the control</param>
        /// <param name="backgroundBrush">background color of the control</param>
        /// <param name="element">UIElement to render on</param>
        private void ApplyShadedStyle(SolidColorBrush borderBrush, SolidColorBrush backgroundBrush, UIElement element)
        {
            ColorHSL borderHsl = Utility.RGBtoHSL(backgroundBrush.Color);
            // Lightness is raised by a quarter for the outer border, e.g. 80 becomes 100; the
            // short cast drops any fraction.
            borderHsl.L = (short)(borderHsl.L * 1.25);

            Color borderColor = Utility.HSLtoRGB(borderHsl);

            SolidColorBrush finalBorderColor = new SolidColorBrush(borderColor);
            finalBorderColor.Freeze();
            element.SetValue(Border.BorderBrushProperty, finalBorderColor);

            // gradient for inner border
            borderHsl = Utility.RGBtoHSL(backgroundBrush.Color);
            // The inner ring is a quarter darker than the background, e.g. 80 becomes 60.
            borderHsl.L = (short)(borderHsl.L * 0.75);
            borderColor = Utility.HSLtoRGB(borderHsl);

            RadialGradientBrush radialBrush = new RadialGradientBrush();
            radialBrush.RadiusX = 1.05605;
            radialBrush.RadiusY = 1;
            radialBrush.Center = new Point(0.495396, 1.05418);
            radialBrush.GradientOrigin = new Point(0.495396, 1.05418);
            radialBrush.GradientStops = new GradientStopCollection();
            radialBrush.GradientStops.Add(new GradientStop(borderColor, 0.4));
            radialBrush.GradientStops.Add(new GradientStop(borderColor, 0.65));

            // Stops are sorted by offset when rendered, so the background colour runs at 0 and 1
            // with the darker band between 0.4 and 0.65 regardless of insertion order.
            radialBrush.GradientStops.Add(new GradientStop(backgroundBrush.Color, 0));
            radialBrush.GradientStops.Add(new GradientStop(backgroundBrush.Color, 1));
            radialBrush.Freeze();

            element.SetValue(Border.BackgroundProperty, radialBrush);
        }

        /// <summary>
        /// Binds the visual attributes to the controls we just created.
        /// </summary>
        private void BindVisualAttributes()
        {
            // Assigning through the new Width and Height also writes them back to the source
            // control, so the values round-trip as short.
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;

            this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
            this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);

            SolidColorBrush borderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(this.SourceControl.BorderColor.R, this.SourceControl.BorderColor.G, this.SourceControl.BorderColor.B));
            borderBrush.Freeze();

            SolidColorBrush backgroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(this.SourceControl.BackgroundColor.R, this.SourceControl.BackgroundColor.G, this.SourceControl.BackgroundColor.B));
            backgroundBrush.Freeze();

            this._layoutRoot.Background = backgroundBrush;
            this._layoutRoot.BorderBrush = borderBrush;
            this._layoutRoot.CornerRadius = new CornerRadius((double) this.SourceControl.CornerRadius);

            // The passed border brush is not used by ApplyShadedStyle; only the background colour
            // feeds both shades.
            SolidColorBrush shadedButtonsBorderBrush = borderBrush;
            SolidColorBrush shadedButtonsBackgroundBrush = backgroundBrush;

            this.ApplyShadedStyle(shadedButtonsBorderBrush, shadedButtonsBackgroundBrush, this._seatPanelScrollNext);
            this.ApplyShadedStyle(shadedButtonsBorderBrush, shadedButtonsBackgroundBrush, this._seatPanelScrollPrev);
            this.ApplyShadedStyle(shadedButtonsBorderBrush, shadedButtonsBackgroundBrush, this._seatPanelScrollUp);
            this.ApplyShadedStyle(shadedButtonsBorderBrush, shadedButtonsBackgroundBrush, this._seatPanelScrollDown);
        }

        /// <summary>
        /// This method starts calculating seat pages.
        /// The method checks the orientation of SB and places all the seat buttons in the seat pages.
        /// </summary>
        private void CalculateSeatPages()
        {
            // With no buttons the page dictionary is already empty, so both scroll buttons end up
            // disabled.
            if (this._buttons.Count == 0)
            {
                this._currentSeatPage = 0;
                this._scrollNext.IsEnabled = this._seatPanelPages.Count > 0 && this._currentSeatPage < this._seatPanelPages.Count - 1;
                this._scrollPrev.IsEnabled = this._currentSeatPage > 0;
            }
            else
            {
                this._currentSeatPage = 0;
                int seatMargin = 0;

                UISeatPanelButton button = this._buttons[0];

                // First guess of buttons per page, assuming no arrows; every button is taken to
                // share the first one's size.
                int buttonPerPage = (int)(this.Width / (button.Width + seatMargin));
                // Navigation targets are reset to the horizontal pair each time, then swapped for
                // up/down when vertical.
                this._scrollNext = this._seatPanelScrollNext;
                this._scrollPrev = this._seatPanelScrollPrev;

                if (this.SourceControl.Orientation == ControlOrientation.Vertical)
                {
                    this._seatPanelGrid.Orientation = System.Windows.Controls.Orientation.Vertical;
                    buttonPerPage = (int)(this.Height / (button.Height + seatMargin));
                    this._scrollNext = this._seatPanelScrollDown;
                    this._scrollPrev = this._seatPanelScrollUp;
                }

                // Everything fits on one page, so all four arrows are hidden.
                if (this._buttons.Count <= buttonPerPage)
                {
                    this._seatPanelScrollUp.Visibility = Visibility.Collapsed;
                    this._seatPanelScrollDown.Visibility = Visibility.Collapsed;

                    this._seatPanelScrollNext.Visibility = Visibility.Collapsed;
                    this._seatPanelScrollPrev.Visibility = Visibility.Collapsed;
                }
                else if (this.SourceControl.Orientation == ControlOrientation.Horizontal)
                {
                    // The two 40-pixel arrows take 80 pixels away, e.g. width 500 and button 100
                    // give 4 per page instead of 5.
                    buttonPerPage = (int)((this.Width - 80) / (button.Width + seatMargin));

                    this._seatPanelScrollUp.Visibility = Visibility.Collapsed;
                    this._seatPanelScrollDown.Visibility = Visibility.Collapsed;

                    this._seatPanelScrollNext.Visibility = Visibility.Visible;
                    this._seatPanelScrollPrev.Visibility = Visibility.Visible;

                }
                else
                {
                    buttonPerPage = (int)((this.Height - 80) / (button.Height + seatMargin));

                    this._seatPanelScrollUp.Visibility = Visibility.Visible;
                    this._seatPanelScrollDown.Visibility = Visibility.Visible;

                    this._seatPanelScrollNext.Visibility = Visibility.Collapsed;
                    this._seatPanelScrollPrev.Visibility = Visibility.Collapsed;
                }

                // The counter starts at 1 and restarts at 2 after a page break, because the button
                // that opens a new page is already its first entry.
                int btnCountPerPage = 1;
                foreach (var btn in this._buttons)
                {
                    if (btnCountPerPage > buttonPerPage)
                    {
                        this._currentSeatPage++;
                        btnCountPerPage = 2;
                    }
                    else
                    {
                        btnCountPerPage++;
                    }

                    // Pages are keyed 0, 1, 2 in order, so the key also serves as the page index
                    // for scrolling.
                    if (!this._seatPanelPages.ContainsKey(this._currentSeatPage))
                    {
                        this._seatPanelPages[this._currentSeatPage] = new List<UISeatPanelButton>();
                    }

                    this._seatPanelPages[this._currentSeatPage].Add(btn);
                }
            }

            // Always starts on the first page; Update then moves to the page of the current seat.
            this._currentSeatPage = 0;
            this._scrollNext.IsEnabled = this._seatPanelPages.Count > 0 && this._currentSeatPage < this._seatPanelPages.Count - 1;
            this._scrollPrev.IsEnabled = this._currentSeatPage > 0;
        }

        /// <summary>
        /// This method returns a current seat page.
        /// </summary>
        /// <returns>Current seat page.</returns>
        private int GetCurrentSeatPanelPage()
        {
            var currentPage = 0;

            foreach (var page in this._seatPanelPages)
            {
                foreach (var btn in page.Value)
                {
                    // The first page holding the current seat wins.
                    if (OrderController.OrderManager.CurrentSeat == btn.Seat)
                    {
                        return currentPage;
                    }
                }

                // The index is capped at the last page so it stays valid when no match is found.
                if (currentPage + 1 < this._seatPanelPages.Count)
                {
                    currentPage += 1;
                }
            }

            // reset current seat on 0.
            OrderController.OrderManager.CurrentSeat = 0;

            return currentPage;
        }

        /// <summary>
        /// Gets all the seats that the current party has including the default one.
        /// </summary>
        /// <returns>Current parties all seats.</returns>
        private int GetSeatsCount()
        {
            // -1 means there is no current party, or the party has no size and no table is found;
            // callers then keep the existing buttons.
            int seats = -1;
            Party party = PartyController.GetCurrent();

            if (party != null)
            {
                Table table = ((LocationSettings) PosWindowsClient.ClientInterface).Tables.GetById(party.TableId);

                if (party.Size != -1)
                {
                    // Seat 0 is the whole party, so a party of 4 gives 5 buttons; a table with
                    // larger capacity raises this to capacity plus one.
                    seats = (int)party.Size + 1;

                    if (table != null && seats < table.Capacity + 1)
                    {
                        seats = table.Capacity + 1;
                    }
                }
                else if (table != null)
                {
                    seats = table.Capacity + 1;
                }
            }

            return seats;
        }

        /// <summary>
        /// This handler is fired when the seat panel loaded event occurs.
        /// </summary>
        /// <param name="sender">UI sender object.</param>
        /// <param name="e">Arguments.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// When seat button click.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SeatButton_Click(object sender, RoutedEventArgs e)
        {
            // seat button instance.
            var seatButton = sender as UISeatPanelButton;

            if (seatButton != null)
            {
                OrderController.SetCurrentSeat(seatButton.Seat);
            }
        }

        /// <summary>
        /// Seat panel scroll event.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">additional information</param>
        private void SeatPanel_ScrollNext(object sender, EventArgs e)
        {
            this._currentSeatPage++;
            this.ShowCurrentSeatPanelPage();

            // Next is disabled on reaching the last key; there is no guard against going past it
            // if the button is still enabled.
            if (this._currentSeatPage == this._seatPanelPages.Keys.Count - 1)
            {
                this._scrollNext.IsEnabled = false;
            }

            this._scrollPrev.IsEnabled = true;
        }

        /// <summary>
        /// Seat panel scroll event.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">additional information</param>
        private void SeatPanel_ScrollPrevious(object sender, EventArgs e)
        {
            // The page is shown before clamping, so a step below 0 briefly displays an empty page.
            this._currentSeatPage--;
            this.ShowCurrentSeatPanelPage();

            if (this._currentSeatPage <= 0)
            {
                this._currentSeatPage = 0;
                this._scrollPrev.IsEnabled = false;
            }

            this._scrollNext.IsEnabled = true;
        }

        /// <summary>
        /// This method starts generating default buttons for seats.
        /// The method gets the count of seats of the current party and generates a seat panel button for each of them.
        /// </summary>
        public void SetButtons()
        {
            int seats = this.GetSeatsCount();

            if (seats != -1)
            {
                // Old buttons and pages are dropped together so stale pages never reference
                // removed buttons.
                this._buttons.Clear();
                this._seatPanelPages.Clear();

                PanelButtonTemplate buttonTemplate = this._sourceControl.ButtonTemplate;

                int destinationID = OrderController.OrderManager.CurrentOrder.DestinationId;
                // The current order must exist and its destination must be present, or the lookup
                // throws.
                Destination currentDestination = ((LocationSettings) PosWindowsClient.ClientInterface).Destinations[destinationID];

                for (int i = 0; i < seats; i++)
                {
                    UISeatPanelButton seatButton = new UISeatPanelButton
                    {
                        Foreground = Utility.ConvertToBrush(buttonTemplate.TextColor.ToColor()),
                        Background = Utility.ConvertToBrush(buttonTemplate.BackgroundColor.ToColor()),
                        SelectedBrush = Utility.ConvertToBrush(buttonTemplate.SelectedColor.ToColor()),
                        BorderBrush = Utility.ConvertToBrush(buttonTemplate.SelectedColor.ToColor()),
                        Template = this.Resources["SeatSharpStyle"] as ControlTemplate,
                        Seat = (byte)i,
                        Height = buttonTemplate.Height,
                        Width = buttonTemplate.Width,
                        FontFamily = this.CustomFontFamily,
                        FontSize = buttonTemplate.Font.Size,
                        FontWeight = buttonTemplate.Font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
                        FontStyle = buttonTemplate.Font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal,
                        Content = i == 0 ? ResourceHelper.GetPartyResource(currentDestination) : string.Format(ResourceHelper.GetSeatResource(currentDestination), i)
                    };
                    seatButton.Click += this.SeatButton_Click;

                    this._buttons.Add(seatButton);
                }
            }
        }

        /// <summary>
        /// This method adds all the buttons from the current (SeatPanelCurrentPage) seat page.
        /// </summary>
        private void ShowCurrentSeatPanelPage()
        {
            this._seatPanelGrid.Children.Clear();

            foreach (var page in this._seatPanelPages)
            {
                // Only the page whose key matches the current index is shown; no match leaves the
                // panel empty.
                if (page.Key == this._currentSeatPage)
                {
                    foreach (var btn in page.Value)
                    {
                        this._seatPanelGrid.Children.Add(btn);
                    }
                }
            }
        }

        /// <summary>
        /// This method updates the content of seats in the seat panel
        /// </summary>
        public void Update()
        {
            int seats = this.GetSeatsCount();
            if (seats != -1)
            {
                // SetButtons reads the seat count again, so the party is looked up twice.
                this.SetButtons();
                this.CalculateSeatPages();
            }

            foreach (UISeatPanelButton btn in this._buttons)
            {
                // Status is refreshed even when buttons were not rebuilt because there is no
                // party.
                btn.UpdateStatus();
            }

            this._currentSeatPage = this.GetCurrentSeatPanelPage();
            this.ShowCurrentSeatPanelPage();
            this._scrollNext.IsEnabled = this._seatPanelPages.Count > 0 && this._currentSeatPage < this._seatPanelPages.Count - 1;
            this._scrollPrev.IsEnabled = this._currentSeatPage > 0;
        }

        #endregion
    }
}
