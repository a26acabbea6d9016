/*
 * Shows a time of day as 12-hour text and lets the user change it in a modal popup. Any mouse
 * press on the control opens a TimePickerPopup seeded with the current Time. Confirming the popup
 * copies its time back, which raises a DisplayText change notice so bound text refreshes, and
 * TimeChanged records whether a confirmed pick differed from the prior value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Pos.Windows
{
    public partial class TimePicker : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty PopupCaptionProperty =
            DependencyProperty.Register("PopupCaptionProperty", typeof(string), typeof(TimePicker), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Starts at quarter past the current hour, for example 14:15 when created at 14:40.
        /// </summary>
        private TimeSpan _time = new TimeSpan(DateTime.Now.Hour, 15, 0);

        public TimePicker()
        {
            InitializeComponent();
            _timeEdit.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string PopupCaption
        {
            get { return (string)GetValue(PopupCaptionProperty); }
            set { SetValue(PopupCaptionProperty, value); }
        }

        internal int Hour
        {
            get
            {
                // Converts 24-hour to 12-hour: 0 becomes 12, 13 becomes 1, 12 stays 12.
                int hour = _time.Hours > 12 ? _time.Hours - 12 : _time.Hours;
                return hour == 0 ? 12 : hour;
            }
        }

        internal int Minutes
        {
            get { return _time.Minutes; }
        }

        internal string TimeOfDay
        {
            get { return _time.Hours < 12 ? "AM" : "PM"; }
        }

        public TimeSpan Time
        {
            get { return _time; }
            set
            {
                _time = value;
                // Only DisplayText is announced; a binding to Time itself gets no notice.
                NotifyPropertyChanged("DisplayText");
            }
        }

        public string DisplayText
        {
            // For 09:05 this yields "9:05 AM": minutes are padded to two digits, the hour is not.
            get { return string.Format("{0:d}:{1:d2} {2}", Hour, Minutes, TimeOfDay); }
        }

        public bool TimeChanged { get; private set; }

        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            var popup = new TimePickerPopup();
            popup.Title = PopupCaption ?? "Time";

            bool allowPreciseEdits;
            // If the setting does not parse as a bool, the popup keeps its default for the
            // precision buttons.
            if (bool.TryParse(Constants.ConfigurationValues.AllowForPreciseShiftEdits, out allowPreciseEdits))
            {
                popup.IsPrecisionTimeVisible = allowPreciseEdits;
            }

            if (popup.Show(Time))
            {
                // Stays true once set; a confirmed pick equal to the current time does not set it.
                if (Time != popup.Time)
                {
                    TimeChanged = true;
                }
                Time = popup.Time;
            }
        }
    }
}
