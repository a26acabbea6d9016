/*
 * Holds the hour, minute and AM/PM toggle grids of the time popup and keeps a 24-hour Time in step
 * with them. Each click handler rebuilds Time from the clicked caption plus the other parts of the
 * current Time, raises TimeChanged, then unchecks the other buttons in that grid so each grid acts
 * as a single choice. InitializeTime checks the buttons matching a given time, and
 * ReinitializeTime clears every grid first because InitializeTime only ever sets checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Pos.Windows
{
    public partial class TimePickerPopupContent : UserControl
    {
        public TimePickerPopupContent()
        {
            InitializeComponent();
        }

        internal event EventHandler TimeChanged;

        internal TimeSpan Time { get; set; }

        /// <summary>
        /// Reads the checked AM/PM toggle by parsing its caption as the enum; with none checked it
        /// falls back to AM.
        /// </summary>
        private PickerTimeOfDay TimeOfDay
        {
            get
            {
                ToggleButton checkedButton = _todGrid.Children.OfType<ToggleButton>()
                    .Where(b => b.IsChecked.GetValueOrDefault())
                    .FirstOrDefault();
                if (checkedButton != null)
                {
                    return (PickerTimeOfDay)Enum.Parse(typeof(PickerTimeOfDay), checkedButton.Content.ToString());
                }
                return PickerTimeOfDay.AM;
            }
        }

        private void HourButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;
            // Forced back on because clicking an already checked toggle unchecks it before Click
            // fires.
            button.IsChecked = true;

            int hour = int.Parse(button.Content.ToString());
            // Maps the 12-hour caption to 24 hours using the current AM/PM choice: 12 AM gives 0,
            // 3 PM gives 15, 12 PM stays 12.
            if (hour == 12 && TimeOfDay == PickerTimeOfDay.AM)
            {
                hour = 0;
            }
            else if (hour != 12 && TimeOfDay == PickerTimeOfDay.PM)
            {
                hour += 12;
            }

            // Seconds are dropped and the current minutes kept.
            Time = new TimeSpan(hour, Time.Minutes, 0);
            TimeChanged?.Invoke(this, EventArgs.Empty);

            foreach (ToggleButton other in _hourGrid.Children.OfType<ToggleButton>())
            {
                if (!other.Equals(button))
                {
                    other.IsChecked = false;
                }
            }
        }

        internal void ReinitializeTime(TimeSpan time)
        {
            // Unchecks all three grids so the old hour or minute does not stay checked beside the
            // new one.
            List<ToggleButton> buttons = _hourGrid.Children.OfType<ToggleButton>().ToList();
            buttons.AddRange(_minuteGrid.Children.OfType<ToggleButton>());
            buttons.AddRange(_todGrid.Children.OfType<ToggleButton>());

            foreach (ToggleButton button in buttons)
            {
                button.IsChecked = false;
            }

            InitializeTime(time);
        }

        internal void InitializeTime(TimeSpan time)
        {
            // The full value, seconds included, is stored even though the buttons show only hour
            // and minute.
            Time = time;

            // Splits a 24-hour value: 0 gives 12 AM, 12 gives 12 PM, 17 gives 5 PM.
            PickerTimeOfDay timeOfDay = Time.Hours < 12 ? PickerTimeOfDay.AM : PickerTimeOfDay.PM;
            int hour = Time.Hours;
            if (hour > 12)
            {
                hour -= 12;
            }
            else if (hour == 0)
            {
                hour = 12;
            }

            InitializeTime(hour, Time.Minutes, timeOfDay);
        }

        private void InitializeTime(int hour, int minutes, PickerTimeOfDay timeOfDay)
        {
            // Buttons are matched by caption: the hour as plain digits, minutes as two digits such
            // as "05", AM/PM by enum name. A value with no matching button, such as a minute that
            // has no caption, leaves that grid unchecked.
            ToggleButton hourButton = _hourGrid.Children.OfType<ToggleButton>()
                .FirstOrDefault(b => b.Content.ToString() == hour.ToString());
            if (hourButton != null)
            {
                hourButton.IsChecked = true;
            }

            ToggleButton minuteButton = _minuteGrid.Children.OfType<ToggleButton>()
                .FirstOrDefault(b => b.Content.ToString() == minutes.ToString("D2"));
            if (minuteButton != null)
            {
                minuteButton.IsChecked = true;
            }

            ToggleButton timeOfDayButton = _todGrid.Children.OfType<ToggleButton>()
                .FirstOrDefault(b => b.Content.ToString() == timeOfDay.ToString());
            if (timeOfDayButton != null)
            {
                timeOfDayButton.IsChecked = true;
            }
        }

        private void MinuteButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;
            button.IsChecked = true;

            // A caption like "05" parses to 5; the hour is kept from the current Time.
            int minutes = int.Parse(button.Content.ToString());
            Time = new TimeSpan(Time.Hours, minutes, 0);
            TimeChanged?.Invoke(this, EventArgs.Empty);

            foreach (ToggleButton other in _minuteGrid.Children.OfType<ToggleButton>())
            {
                if (!other.Equals(button))
                {
                    other.IsChecked = false;
                }
            }
        }

        private void TimeOfDayButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as ToggleButton;
            button.IsChecked = true;

            var timeOfDay = (PickerTimeOfDay)Enum.Parse(typeof(PickerTimeOfDay), button.Content.ToString());
            // Moves the hour into the chosen half of the day: AM turns 15 into 3 and 12 into 0, PM
            // turns 3 into 15 and 0 into 12; hours already in that half are unchanged.
            int hour = Time.Hours;
            if (timeOfDay == PickerTimeOfDay.AM)
            {
                if (hour > 12)
                {
                    hour -= 12;
                }
                else if (hour == 12)
                {
                    hour = 0;
                }
            }
            else if (timeOfDay == PickerTimeOfDay.PM && hour < 12)
            {
                hour += 12;
            }

            Time = new TimeSpan(hour, Time.Minutes, 0);
            TimeChanged?.Invoke(this, EventArgs.Empty);

            foreach (ToggleButton other in _todGrid.Children.OfType<ToggleButton>())
            {
                if (!other.Equals(button))
                {
                    other.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Names must equal the AM/PM button captions, since captions are parsed into this enum.
        /// </summary>
        private enum PickerTimeOfDay
        {
            AM = 0,
            PM = 1,
        }
    }
}
