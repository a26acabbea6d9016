using System;
using System.Windows;
using System.Windows.Input;
using Syrator;
using Syrator.Windows;
using Pos.Windows.Resources;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for DatePickerModal.xaml.
    /// </summary>
    public partial class DatePickerModal : PosBaseWindow
    {
        #region Public Properties

        /// <summary>
        /// Indicates whether the month buttons should be shown.
        /// </summary>
        public Visibility MonthButtonVisibility { get; set; }

        /// <summary>
        /// Indicates whether the multi-day buttons should be shown.
        /// </summary>
        public Visibility MultipleDayButtonVisibility { get; set; }

        /// <summary>
        /// Indicates whether the multi-Year buttons should be shown.
        /// </summary>
        public Visibility MultipleYearButtonVisibility { get; set; }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        public DateTime SelectedDate { get; set; }

        /// <summary>
        /// Indicates whether the single-day buttons should be shown.
        /// </summary>
        public Visibility SingleDayButtonVisibility { get; set; }

        /// <summary>
        /// Indicates whether the single-Year buttons should be shown.
        /// </summary>
        public Visibility SingleYearButtonVisibility { get; set; }

        /// <summary>
        /// Gets or sets the Maximum Date.
        /// </summary>
        public DateTime MaximumDate { get; set; } = DateTime.MaxValue;

        /// <summary>
        /// Gets or sets the Minimum Date.
        /// </summary>
        public DateTime MinimumDate { get; set; } = DateTime.MinValue;

        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DatePickerModal"/> class.
        /// </summary>
        public DatePickerModal()
        {
            InitializeComponent();

            // 1980 is a leap year, so today's month and day always form a valid date, including 29
            // February.
            SelectedDate = new DateTime(1980, DateTime.Now.Month, DateTime.Now.Day);
            // This fills the text fields before any button is pressed. Show refreshes them again
            // before displaying.
            UpdateCurrentDate();

            // The visibility bindings in the XAML resolve against this window's own properties.
            DataContext = this;
            Title = "Select Date";

            KeyDown += (o, k) =>
            {
                switch (k.Key)
                {
                    case Key.Return:
                        // Return accepts the current date the same way Done does. Setting
                        // DialogResult closes the modal window.
                        DialogResult = true;
                        break;
                    case Key.Escape:
                        DialogResult = false; ;
                        break;
                }
            };

            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }
        #endregion // Constructors

        #region Private Methods

        /// <summary>
        /// Update the fields.
        /// </summary>
        private void UpdateCurrentDate()
        {
            _currentDate.Text = SelectedDate.ToShortDateString();
            _txtDay.Text = SelectedDate.ToString("dd");
            // The month name follows the current culture, as does the short date shown above it.
            _txtMonth.Text = SelectedDate.ToString("MMMM");
            _txtYear.Text = SelectedDate.ToString("yyyy");
        }

        /// <summary>
        /// Open the calendar window.
        /// </summary>
        /// <returns>True on DialogResult Confirm.</returns>
        public bool Show()
        {
            UpdateCurrentDate();
            ShowDialog();
            // This returns the DialogResult set by Return, Escape or Done.
            return (bool)DialogResult;
        }

        /// <summary>
        /// Move back 1 day.
        /// </summary>
        protected void OnPrevDayButtonClick(object sender, RoutedEventArgs e)
        {
            // These handlers are wired to RepeatButtons, so holding a button keeps stepping, and
            // each repeat clamps on its own.
            try
            {
                // Backward steps clamp only against MinimumDate, and forward steps only against
                // MaximumDate. AddDays throws ArgumentOutOfRangeException when the result leaves
                // the DateTime range, for example when stepping back from DateTime.MinValue. The
                // catch then shows a message and leaves SelectedDate unchanged.
                SelectedDate = DateTimeHelper.Max(MinimumDate, SelectedDate.AddDays(-1));
                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move forward 1 day.
        /// </summary>
        protected void OnNextDayButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Worked: with MaximumDate on 10 March, stepping forward from 9 March by one day
                // gives 10 March, and by five days also gives 10 March.
                SelectedDate = DateTimeHelper.Min(MaximumDate, SelectedDate.AddDays(1));

                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move back 5 days.
        /// </summary>
        protected void OnPrev5DayButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedDate = DateTimeHelper.Max(MinimumDate, SelectedDate.AddDays(-5));
                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move forward 5 days.
        /// </summary>
        protected void OnNext5DayButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedDate = DateTimeHelper.Min(MaximumDate, SelectedDate.AddDays(5));
                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move forward 1 month.
        /// </summary>
        protected void OnNextMonthButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // AddMonths keeps the day where it can and otherwise uses the month's last day, so
                // 31 January becomes 28 or 29 February.
                SelectedDate = DateTimeHelper.Min(MaximumDate, SelectedDate.AddMonths(1));

                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move back 1 month.
        /// </summary>
        protected void OnPrevMonthButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedDate = DateTimeHelper.Max(MinimumDate, SelectedDate.AddMonths(-1));
                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move forward 1 year.
        /// </summary>
        protected void OnNextYearButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // AddYears moves 29 February to 28 February when the target year is not a leap
                // year.
                SelectedDate = DateTimeHelper.Min(MaximumDate, SelectedDate.AddYears(1));

                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move back 1 year.
        /// </summary>
        protected void OnPrevYearButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedDate = DateTimeHelper.Max(MinimumDate, SelectedDate.AddYears(-1));

                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move back 5 years.
        /// </summary>
        protected void OnPrev5YearButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedDate = DateTimeHelper.Max(MinimumDate, SelectedDate.AddYears(-5));

                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Move forward 5 years.
        /// </summary>
        protected void OnNext5YearButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedDate = DateTimeHelper.Min(MaximumDate, SelectedDate.AddYears(5));

                UpdateCurrentDate();
            }
            catch (ArgumentOutOfRangeException) // Different modality may have different minimum dates and may exceed boundaries
            {
                PosClientMessageBox.Show(UserMessages.InvalidDate);
            }
        }

        /// <summary>
        /// Calendar done! View updated values at the calling side.
        /// </summary>
        private void OnDoneButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        #endregion // Private Methods
    }
}
