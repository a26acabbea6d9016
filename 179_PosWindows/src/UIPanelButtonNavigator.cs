using Syrator.Foundation;
using Syrator.Windows;
using Pos.Windows.Caching;
using Pos.Windows.Controls.Automation;
using Pos.Windows.CustomControls;
using Pos.Windows.Factories;
using Pos.Windows.Interfaces.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows
{
    public abstract class UIPanelButtonNavigator : BaseUserControl, IUIControl
    {
        private readonly List<UserDefinedButtonControl> _userDefinedButtons = new List<UserDefinedButtonControl>();
        private readonly Dictionary<int, List<UserDefinedButtonControl>> _pages = new Dictionary<int, List<UserDefinedButtonControl>>();
        private readonly PanelButtonsCache _panelButtonsCache = new PanelButtonsCache();
        private int _currentPage;
        private PanelButtonNavigator _sourceControl;
        private readonly Interfaces.Factories.IUserDefinedControlFactory _userDefinedControlFactory;

        public EventHandler ButtonClick;

        protected UIPanelButtonNavigator()
        {
            _userDefinedControlFactory = new UserDefinedControlFactory();
            DataContext = this;
            Loaded += BaseUserControl_Loaded;
            SupportsPaging = true;
        }

        protected abstract string CacheKeyPrefix { get; }

        public List<UserDefinedButtonControl> UserDefinedButtons
        {
            get
            {
                return _userDefinedButtons;
            }
        }

        protected WrapPanel ButtonWrapPanel { get; set; }

        public double Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;

                // SourceControl must be set first. The size is stored as short, so fractions are
                // dropped.
                SourceControl.Height = (short)base.Height;
            }
        }

        public short Left
        {
            get
            {
                return this.SourceControl.Left;
            }
            set
            {
                this.SourceControl.Left = value;
            }
        }

        protected Grid PageButtonGrid { get; set; }

        protected Button ScrollDownButton { get; set; }

        protected Button ScrollUpButton { get; set; }

        public PanelButtonNavigator SourceControl
        {
            get
            {
                return _sourceControl;
            }
            set
            {
                if (this._sourceControl != value)
                {
                    this._sourceControl = value;

                    // ScrollDownButton and ScrollUpButton must be assigned before SourceControl,
                    // because binding styles them. Assigning the same instance again does not
                    // rebind.
                    BindVisualAttributes();
                }
            }
        }

        protected bool SupportsPaging { get; set; }

        public short Top
        {
            get
            {
                return this.SourceControl.Top;
            }
            set
            {
                this.SourceControl.Top = value;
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
                base.Width = value;
                SourceControl.Width = (short)base.Width;
            }
        }

        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            OnLoaded();
        }

        private void BindVisualAttributes()
        {
            //bind visual attributes
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;

            this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
            this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);

            ColorInfo borderColor = this._sourceControl.BorderColor;
            SolidColorBrush borderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(borderColor.R, borderColor.G, borderColor.B));
            // Frozen brushes cannot be changed afterwards and can be shared between the scroll
            // buttons and derived panels.
            borderBrush.Freeze();

            ColorInfo backgroundColor = this._sourceControl.BackgroundColor;
            SolidColorBrush buttonBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(backgroundColor.R, backgroundColor.G, backgroundColor.B));
            buttonBrush.Freeze();

            ScrollDownButton.Background = buttonBrush;
            ScrollDownButton.BorderBrush = buttonBrush;

            ScrollUpButton.Background = buttonBrush;
            ScrollUpButton.BorderBrush = buttonBrush;

            // Derived panels style their own parts with the same two brushes.
            BindVisualAttributes(borderBrush, buttonBrush);
        }

        protected virtual void BindVisualAttributes(SolidColorBrush borderBrush, SolidColorBrush buttonBrush)
        {
            //Write your own implementation.
        }

        /// <summary>
        /// Calculates how many pages are needed and what buttons to display on them.
        /// </summary>
        private void CalculatePages()
        {
            _pages.Clear();

            if (_userDefinedButtons.Count > 0)
            {
                if (SupportsPaging)
                {
                    var page = 0;
                    UserDefinedButtonControl firstButton = _userDefinedButtons[0];

                    var buttonViewModel = (IUserDefinedButtonViewModel)firstButton.DataContext;

                    double height = buttonViewModel.Height;
                    double width = buttonViewModel.Width;

                    // Horizontal only when two button widths plus margins fit across the panel;
                    // otherwise buttons stack into columns first.
                    if (ButtonWrapPanel.ActualWidth > width * 2 + (firstButton.Margin.Left * 2 + firstButton.Margin.Right)) //We can fit at least 2 buttons side by side, so make the panel display horizontally
                    {
                        ButtonWrapPanel.Orientation = Orientation.Horizontal;
                    }
                    else
                    {
                        ButtonWrapPanel.Orientation = Orientation.Vertical;
                    }

                    // calculate the button margin of all items, since UIKeyboardPluOveriewNavigator also changes the margins
                    var buttonMargin = (int)((_userDefinedButtons.Count + 1) * firstButton.Margin.Top) / _userDefinedButtons.Count;

                    //calculate how many buttons we can show on one page
                    var buttonsPerRow = (int)(ButtonWrapPanel.ActualWidth / (width + buttonMargin));
                    var buttonsPerColumn = (int)(ButtonWrapPanel.ActualHeight / (height + buttonMargin));

                    // Zero buttons per row or column makes capacity 0, so any button count shows
                    // the page grid.
                    if (_userDefinedButtons.Count > (buttonsPerColumn * buttonsPerRow))// Does not fit on 1 page, show buttons for scrolling between pages
                    {
                        PageButtonGrid.Visibility = Visibility.Visible;
                    }
                    else // Does fit 1 page, hide buttons for scrolling between pages
                    {
                        PageButtonGrid.Visibility = Visibility.Hidden;
                    }

                    // Showing or hiding PageButtonGrid can change the wrap panel's size. The
                    // layout is forced here so the capacity below uses the new ActualWidth and
                    // ActualHeight.
                    ButtonWrapPanel.UpdateLayout();//We need the layout to recalculate the width, because we recalculate here...

                    buttonsPerRow = (int)(ButtonWrapPanel.ActualWidth / (width + buttonMargin));
                    buttonsPerColumn = (int)(ButtonWrapPanel.ActualHeight / (height + buttonMargin));

                    // The counter starts at 1 and a new page restarts it at 2, because the button
                    // that overflows becomes the first on the new page. Example: with 6 per page,
                    // buttons 1 to 6 go to page 0 and button 7 starts page 1.
                    var buttonCounter = 1;
                    foreach (UserDefinedButtonControl userDefinedButton in _userDefinedButtons)
                    {
                        //If buttons do not fit horizontally, move to next column.
                        //If buttons do not fit vertically, move page.

                        if (buttonCounter > buttonsPerRow * buttonsPerColumn)//Move to next page
                        {
                            page++;
                            buttonCounter = 2;
                        }
                        else
                        {
                            buttonCounter++;
                        }

                        if (!_pages.ContainsKey(page))
                        {
                            _pages[page] = new List<UserDefinedButtonControl>();
                        }

                        _pages[page].Add(userDefinedButton);
                    }
                }
                else
                {
                    // Without paging, page 0 is the same list instance as _userDefinedButtons, not
                    // a copy.
                    _pages.Add(0, _userDefinedButtons);
                }
            }

            // Every recalculation returns to the first page, and only Down can be enabled.
            _currentPage = 0;

            ScrollDownButton.IsEnabled = _pages.Count > 1;
            ScrollUpButton.IsEnabled = false;
        }

        private string GetCacheKey(int id)
        {
            // Keys are scoped per derived panel. For example, prefix "A" and group 5 give "A-5".
            return string.Format("{0}-{1}", CacheKeyPrefix, id);
        }

        /// <summary>
        /// Relies on ScrollDownButton being disabled on the last page so the index never passes the
        /// last page.
        /// </summary>
        protected void HandleScrollDownButtonClick()
        {
            _currentPage++;

            ShowCurrentPage();

            if (_currentPage == _pages.Keys.Count - 1)
            {
                ScrollDownButton.IsEnabled = false;
            }

            ScrollUpButton.IsEnabled = true;
        }

        /// <summary>
        /// Relies on ScrollUpButton being disabled on page 0 so the index never goes negative.
        /// </summary>
        protected void HandleScrollUpButtonClick()
        {
            _currentPage--;

            ShowCurrentPage();

            if (_currentPage == 0)
            {
                ScrollUpButton.IsEnabled = false;
            }

            ScrollDownButton.IsEnabled = true;
        }

        protected void LoadButtons<T>(int groupId, IEnumerable<T> items, Action<PanelButton, T> initializeButtonAction, Action<UserDefinedButtonControl, T> initializeUserDefinedButton)
        {
            string cacheKey = GetCacheKey(groupId);

            List<UserDefinedButtonControl> userDefinedButtonsFromCache;

            // A cached null entry means the group had no items. It is reused, so later calls with
            // items for that group show nothing until Reset clears the cache.
            bool hasCachedData = _panelButtonsCache.TryGetValue(cacheKey, out userDefinedButtonsFromCache);
            //If we have cached data (which can be a null), we always use the cached data
            if (hasCachedData)
            {
                //If it is not null, we need to reset the buttons
                if (userDefinedButtonsFromCache != null)
                {
                    // Cached controls are reused instances, so derived panels restore any state a
                    // previous display changed.
                    ResetButtons(userDefinedButtonsFromCache);
                }
            }
            else
            {
                //If we do not have cached data, we need to check if we have items to show. In case we have no items, we need to add null to the cache

                if (items == null)
                {
                    userDefinedButtonsFromCache = null;
                }
                else
                {
                    //We do have some items, in that case we need to build the buttons and store them in the cache
                    userDefinedButtonsFromCache = new List<UserDefinedButtonControl>();

                    foreach (var item in items)
                    {
                        // Every button starts from the panel's template before the caller
                        // customises it.
                        var panelButton = PanelButton.CreateFromTemplate(_sourceControl.ButtonTemplate);

                        initializeButtonAction(panelButton, item);

                        var model = _userDefinedControlFactory.CreateUserDefinedButtonModel(panelButton);
                        var viewModel = _userDefinedControlFactory.CreateUserDefinedButtonViewModel(model);

                        // Tag carries the PanelButton, which ClickCommandExecuted passes on as the
                        // event sender.
                        var userDefinedButtonControl = new UserDefinedButtonControl(AutomationNameGenerator.GetUserDefinedButtonName(panelButton.Id))
                        {
                            DataContext = viewModel,
                            Tag = panelButton
                        };

                        initializeUserDefinedButton(userDefinedButtonControl, item);

                        userDefinedButtonsFromCache.Add(userDefinedButtonControl);
                    }

                    // Built lists are cached per group key and reused on later calls until Reset.
                    _panelButtonsCache.Add(cacheKey, userDefinedButtonsFromCache);
                }
            }

            //Fill _userDefinedButtons with the actual buttons to display
            _userDefinedButtons.Clear();

            //It could be a null value, but in that case we just keep _userDefinedButtons empty, so that none of the buttons are displayed.
            if (userDefinedButtonsFromCache != null)
            {
                // Click handlers are set again each time, including for cached buttons.
                _userDefinedButtons.AddRange(userDefinedButtonsFromCache);

                //Set the "command" action to execute when clicked
                foreach (UserDefinedButtonControl userDefinedButtonControl in userDefinedButtonsFromCache)
                {
                    ((IUserDefinedButtonViewModel)userDefinedButtonControl.DataContext).ClickCommand.SetExecutedWithParameter(ClickCommandExecuted);
                }
            }

            // Before loading, ActualWidth and ActualHeight are not yet valid. The Loaded handler
            // runs LayoutButtons instead.
            if (IsLoaded == true)//Only after the control is loaded the buttons can be layouted. Otherwise we will build the buttons again when the control is loaded to layout the buttons.
            {
                LayoutButtons();
            }
        }

        private void LayoutButtons()
        {
            CalculatePages();
            ShowCurrentPage();
        }

        protected virtual void ClickCommandExecuted(object sender)
        {
            EventHandler handler = ButtonClick;

            if (handler != null)
            {
                var userDefinedButtonControl = (UserDefinedButtonControl)sender;

                // Subscribers receive the PanelButton from Tag, not the control.
                handler(userDefinedButtonControl.Tag, EventArgs.Empty);
            }
        }

        protected void OnLoaded()
        {
            LayoutButtons();
        }

        protected void Reset()
        {
            // Clears only the cache. Buttons already displayed stay until the next LoadButtons
            // call.
            _panelButtonsCache.Clear();
        }

        protected virtual void ResetButtons(List<UserDefinedButtonControl> userDefinedButtons)
        {
            //Write your own implementation.
        }

        private void ShowCurrentPage()
        {
            // A missing page, as when there are no buttons, shows an empty panel.
            if (!_pages.TryGetValue(_currentPage, out var userDefinedButtons))
            {
                userDefinedButtons = new List<UserDefinedButtonControl>();
            }

            ShowButtons(userDefinedButtons);
        }

        protected virtual void ShowButtons(List<UserDefinedButtonControl> userDefinedButtons)
        {
            // Children are cleared first because a control can only have one parent; the cached
            // controls are re-added on every page change.
            ButtonWrapPanel.Children.Clear();

            foreach (UserDefinedButtonControl userDefinedButtonControl in userDefinedButtons)
            {
                ButtonWrapPanel.Children.Add(userDefinedButtonControl);
            }
        }
    }
}
