/*
 * Hosts the time grid in a borderless modal window that covers its owner and shows the chosen time
 * as text. Show(TimeSpan) seeds the grid, then the modal Show sizes the window to the active
 * PosBaseWindow and blocks until OK, Cancel or ASAP closes it, returning the dialog result. Time
 * is read live from the grid, and both grid clicks and the one-minute step buttons raise a
 * DisplayText notice for the bound text.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Syrator.Windows;

namespace Pos.Windows
{
    public partial class TimePickerPopup : PosBaseWindow, INotifyPropertyChanged
    {
        public TimePickerPopup()
        {
            InitializeComponent();
            AllowsTransparency = true;
            BorderThickness = new Thickness(0);
            ResizeMode = ResizeMode.NoResize;
            ShowActivated = true;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WindowState = WindowState.Normal;
            WindowStyle = WindowStyle.None;

            // Relays grid clicks into a DisplayText notice; without it the shown text would not
            // follow the buttons.
            _content.TimeChanged += Popup_TimeChanged;
            Loaded += OnLoaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayText
        {
            get
            {
                // 0 shows as 12 and 13 as 1; minutes are padded to two digits, the hour is not,
                // giving "9:05 AM".
                return string.Format("{0}:{1:00} {2}",
                    Time.Hours > 12 ? Time.Hours - 12 : Time.Hours == 0 ? 12 : Time.Hours,
                    Time.Minutes,
                    Time.Hours >= 12 ? "PM" : "AM");
            }
        }

        public TimeSpan Time
        {
            get { return _content.Time; }
        }

        public bool IsASAP { get; private set; }

        public bool IsASAPVisible { get; set; }

        public bool IsPrecisionTimeVisible { get; set; }

        /// <summary>
        /// The visibility flags are read only here, so they must be set before the window is shown.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (IsASAPVisible)
            {
                _asapBtn.Visibility = Visibility.Visible;
            }

            if (IsPrecisionTimeVisible)
            {
                _incrementButton.Visibility = Visibility.Visible;
                _decrementButton.Visibility = Visibility.Visible;
            }
        }

        protected void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = false;
            Close();
        }

        protected void OnTimeIncrement_Click(object sender, EventArgs e)
        {
            try
            {
                TimeSpan newTime;
                // Wraps 23:59 to 00:00 so the value stays within one day instead of reaching
                // 24:00.
                if (Time.Hours == 23 && Time.Minutes == 59)
                {
                    newTime = new TimeSpan(0, 0, 0);
                }
                else
                {
                    newTime = Time.Add(TimeSpan.FromMinutes(1));
                }

                // Reinitialize rather than Initialize so the previously checked hour and minute
                // are cleared.
                _content.ReinitializeTime(newTime);
                OnPropertyChanged("DisplayText");
            }
            catch (Exception)
            {
            }
        }

        protected void OnTimeDecrement_Click(object sender, EventArgs e)
        {
            try
            {
                TimeSpan newTime;
                // Wraps 00:00 back to 23:59 rather than going negative.
                if (Time.Hours == 0 && Time.Minutes == 0)
                {
                    newTime = new TimeSpan(23, 59, 0);
                }
                else
                {
                    newTime = Time.Subtract(TimeSpan.FromMinutes(1));
                }

                _content.ReinitializeTime(newTime);
                OnPropertyChanged("DisplayText");
            }
            catch (Exception)
            {
            }
        }

        protected void OKButton_Click(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void Popup_TimeChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("DisplayText");
        }

        public bool Show(TimeSpan time)
        {
            _content.InitializeTime(time);
            return Show();
        }

        /// <summary>
        /// Hides Window.Show so the popup opens modally; returns true after OK or ASAP and false
        /// after Cancel.
        /// </summary>
        public new bool Show()
        {
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }

            // Bindings in the window resolve against this popup, which raises the DisplayText
            // notices.
            DataContext = this;
            ShowDialog();
            return DialogResult.Value;
        }

        private void OnASAPButtonClick(object sender, RoutedEventArgs e)
        {
            // ASAP also closes with a true result, so callers check IsASAP to tell it from OK;
            // Time still holds the grid's value.
            IsASAP = true;
            DialogResult = true;
            Close();
        }
    }
}
