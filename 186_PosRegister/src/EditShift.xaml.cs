/*
 * A WPF dialog that creates or edits one employee labor shift (start and end date and time,
 * declared tips, job and breaks), followed by one-way value converters used for display. OnLoaded
 * fills the job list from the current employee's jobs. When a shift was supplied, it switches to
 * edit mode, subscribes to client events and fills the controls through Refresh. OnButOKClick
 * validates the entered times against the location's clock and writes them into the shift, while
 * the break buttons change the shift's break list directly and set IsDirty. Incoming shift,
 * clock-out and break events replace CurrentShift with a fresh clone and queue Refresh again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Register.Resources;
using Pos.State;
using Pos.State.Events;
using Pos.State.Labor;
using Pos.Windows;
using Pos.Windows.Enums;
using Pos.Windows.Ordering;
using Shift = Pos.State.Labor.Shift;


namespace Pos.Register
{
	/// <summary>
	/// Interaction logic for EditShift.xaml
	/// </summary>
	public partial class EditShift : PosBaseWindow
	{
		/// <summary>
		/// True only when the window opened with an existing shift; OnClosed uses the same flag to
		/// decide whether to unsubscribe from EventProcessed.
		/// </summary>
		private bool _isEditMode;
		private readonly IState _state;
		public string BusinessDateShortDateString
		{
			get
			{
				return _state.BusinessDate.ToShortDateString();
			}
		}

		/// <summary>
		/// Null means a new shift, and OnButOKClick stores the newly built shift here. In edit
		/// mode, event handling may swap this for a clone, so a reference taken earlier may no
		/// longer be the displayed object.
		/// </summary>
		public Shift CurrentShift { get; set; }

		public Employee CurrentEmployee { get; set; }

		/// <summary>
		/// The private setter means only this dialog marks changes; the caller reads the flag after
		/// the dialog closes.
		/// </summary>
		public bool IsDirty { get; private set; }

		public EditShift(IClientInterface clientInterface)
		{
			this.InitializeComponent();
			this._state = clientInterface.State;

			this.DataContext = this;
			this.Loaded += OnLoaded;

			// Copying the owner's size and window state makes the dialog cover the active POS
			// window.
			this.Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
			if (this.Owner != null)
			{
				Width = this.Owner.ActualWidth;
				Height = this.Owner.ActualHeight;
				WindowState = this.Owner.WindowState;
			}
		}

		/// <summary>
		/// An empty list blocks adding breaks in OnButNewClick.
		/// </summary>
		private List<ShiftBreakType> GetBreakTypes()
		{
			return ShiftHelper.GetBreakTypes(CurrentShift, PosWindowsClient.ClientInterface.Settings);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Return closes with a true result the same way the Done button does, without going
			// through OnButOKClick's checks.
			KeyDown += delegate (object o, KeyEventArgs k)
			{
				if (k.Key == Key.Return)
					DialogResult = true;
			};

			KeyDown += delegate (object o, KeyEventArgs k)
			{
				if (k.Key == Key.Escape)
					DialogResult = false;
			};

			// The items are KeyValuePair<int, Job> entries (see the casts below), filtered to jobs
			// whose Id appears in the employee's job list. CurrentEmployee must be set before the
			// window loads.
			_listBoxJobs.ItemsSource = PosWindowsClient.ClientInterface.Jobs.Where(i => CurrentEmployee.Jobs.Select(j => j.JobId).Contains(i.Value.Id));

			// A new shift keeps the controls at their defaults, with no event subscription and no
			// Refresh.
			if (CurrentShift == null)
			{
				_isEditMode = false;
				Title = EditorCaptions.NewShift;
				return;
			}

			_isEditMode = true;
			Title = EditorCaptions.EditShift;

			// Subscribed only in edit mode; OnClosed removes it under the same _isEditMode check.
			PosWindowsClient.Instance.EventProcessed += OnClientEventProcessed;

			Refresh();
		}

		/// <summary>
		/// Copies CurrentShift into the controls. It runs on load and again, via the dispatcher,
		/// after a relevant client event.
		/// </summary>
		private void Refresh()
		{
			// A shift deleted elsewhere closes the dialog with a false result.
			if (CurrentShift.Deleted)
			{
				PosClientMessageBox.Show(UserMessages.EditingShiftDeleted);
				DialogResult = false;
				return;
			}

			var employee = PosWindowsClient.ClientInterface.Settings.Employees.GetById(CurrentShift.EmployeeId);

			// Shift times are kept in UTC (OnButOKClick stores ToUtcFromLocationTime results), so
			// they are shown in the location's local time.
			var localTime = PosWindowsClient.ClientInterface.Settings.Options.Location.GetLocalTime(CurrentShift.StartTime);

			// Setting ItemsSource to null first makes the list rebuild even when the same
			// collection instance is assigned again; the break handlers use the same pattern.
			if (_listBoxBreaks.ItemsSource != null)
			{
				_listBoxBreaks.ItemsSource = null;
			}

			_listBoxBreaks.ItemsSource = CurrentShift.Breaks;

			// Seconds are shown here, but saving rebuilds the time from hours and minutes only, so
			// seconds become zero.
			_startTime.Time = new TimeSpan(localTime.Hour, localTime.Minute, localTime.Second);
			_startDate.Text = localTime.ToShortDateString();

			// For example, 12.5 displays as "12.50".
			_tips.Text = CurrentShift.DeclaredTips.ToString("F2");

			// A clocked-in shift has no end yet, so the end controls are hidden.
			if (CurrentShift.IsClockedIn)
			{
				_endDateBorder.Visibility = Visibility.Hidden;
				_endTime.Visibility = Visibility.Hidden;
				_clockedIn.Visibility = Visibility.Visible;
			}
			else
			{
				_endDateBorder.Visibility = Visibility.Visible;
				_endTime.Visibility = Visibility.Visible;
				_clockedIn.Visibility = Visibility.Hidden;

				localTime = PosWindowsClient.ClientInterface.Settings.Options.Location.GetLocalTime(CurrentShift.EndTime);
				_endDate.Text = localTime.ToShortDateString();
				_endTime.Time = new TimeSpan(localTime.Hour, localTime.Minute, localTime.Second);
			}

			_selectedEmployeePanel.DataContext = PosWindowsClient.ClientInterface.Settings.Employees.GetById(CurrentShift.EmployeeId);

			// Index 0 counts as "nothing chosen", so a first-row selection is re-matched too. If
			// no item's Job.Id equals CurrentShift.JobId, the selection stays as it was.
			if (_listBoxJobs.SelectedIndex <= 0)
			{
				for (int i = 0; i < _listBoxJobs.Items.Count; ++i)
				{
					if (!(_listBoxJobs.Items[i] is KeyValuePair<int, Job>))
					{
						continue;
					}

					if (((KeyValuePair<int, Job>) _listBoxJobs.Items[i]).Value.Id == CurrentShift.JobId)
					{
						_listBoxJobs.SelectedIndex = i;
						break;
					}
				}
			}
		}

		private void OnButDoneClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void OnButCancelClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		/// <summary>
		/// Checks run in a fixed order: an employee is selected, the start date parses, and the
		/// start is not in the future. For a shift that is not clocked in, it then checks that the
		/// end parses, is not in the future, is not before the start, and is within 24 hours. For
		/// example, 22:00 to 23:30 the next day is 25.5 hours and is rejected. The first failure
		/// shows a message and keeps the dialog open.
		/// </summary>
		private void OnButOKClick(object sender, RoutedEventArgs e)
		{
			if (CurrentEmployee == null)
			{
				PosClientMessageBox.Show(UserMessages.SelectAnEmployee);
				return;
			}

			// Edits go straight into CurrentShift when one exists; a new shift starts with the
			// client's business date.
			var shiftToUpdate = CurrentShift ?? new Shift {BusinessDate = PosWindowsClient.ClientInterface.BusinessDate};
			// A new shift never counts as clocked in, so it always needs an end date.
			var wasClockedIn = CurrentShift != null && CurrentShift.IsClockedIn;

			var parseDate = DateTime.MinValue;
			var utcNow = DateTime.Now.ToUniversalTime();

			if(!DateTime.TryParse(_startDate.Text, out parseDate))
			{
				PosClientMessageBox.Show(UserMessages.InvalidStartDate);
				return;
			}

			// Builds the wall-clock time in the location's zone with seconds set to zero, then
			// converts it to UTC so it can be compared with utcNow.
			var utcStartDate = ToUtcFromLocationTime(new DateTime(parseDate.Year, parseDate.Month, parseDate.Day,
				_startTime.Time.Hours, _startTime.Time.Minutes, 0));

			if (utcStartDate > utcNow)
			{
				PosClientMessageBox.Show(UserMessages.StartDateCannotBeInTheFuture);
				return;
			}

			DateTime utcEndDate;
			if (wasClockedIn)
			{
				// DateTime.MinValue is also the value the date converters below render as an empty
				// string.
				utcEndDate = DateTime.MinValue;
			}
			else
			{
				if (!DateTime.TryParse(_endDate.Text, out parseDate))
				{
					PosClientMessageBox.Show(UserMessages.InvalidEndDate);
					return;
				}

				utcEndDate = ToUtcFromLocationTime(new DateTime(parseDate.Year, parseDate.Month, parseDate.Day, _endTime.Time.Hours, _endTime.Time.Minutes, 0));

				if (utcEndDate > utcNow)
				{
					PosClientMessageBox.Show(UserMessages.EndDateCannotBeInTheFuture);
					return;
				}

				if (utcStartDate > utcEndDate)
				{
					PosClientMessageBox.Show(UserMessages.StartDateShouldBeEarlierThanEndDate);
					return;
				}

				if ((utcEndDate - utcStartDate).TotalHours > 24)
				{
					PosClientMessageBox.Show(UserMessages.CannotSpanMoreThan24Hours);
					return;
				}

				// A first clock-out business date defaults to the shift's own business date.
				if (shiftToUpdate.ClockOutBusinessDate == DateTime.MinValue)
				{
					shiftToUpdate.ClockOutBusinessDate = shiftToUpdate.BusinessDate;
					IsDirty = true;
				}
			}

			shiftToUpdate.StartTime = utcStartDate;
			shiftToUpdate.EndTime = utcEndDate;

			// A break is rejected if it starts before the shift starts or, for a closed shift,
			// ends after the shift ends.
			bool breakIsOutsideOfShift = shiftToUpdate.Breaks.Any(x =>
				(!shiftToUpdate.IsClockedIn && x.EndTime > shiftToUpdate.EndTime)
				|| x.StartTime < shiftToUpdate.StartTime);

			if (breakIsOutsideOfShift)
			{
				PosClientMessageBox.Show(UserMessages.BreakIsOutsideOfShift);
				return;
			}

			// The pickers report time changes themselves; date changes are flagged in the date
			// picker handlers.
			if (_startTime.TimeChanged || _endTime.TimeChanged)
			{
				IsDirty = true;
			}

			decimal tips;
			// Tips text that does not parse leaves the declared tips unchanged, with no message.
			if (decimal.TryParse(_tips.Text, out tips) && shiftToUpdate.DeclaredTips != tips)
			{
				IsDirty = true;
				shiftToUpdate.DeclaredTips = tips;
			}

			// The pay rate is copied from the employee's matching job even when the job is
			// unchanged. If the employee has no such job, the old rate stays.
			if (_listBoxJobs.SelectedValue != null)
			{
				int jobId = ((KeyValuePair<int, Job>)_listBoxJobs.SelectedValue).Value.Id;				
				if (shiftToUpdate.JobId != jobId)
				{
					shiftToUpdate.JobId = jobId;
					IsDirty = true;
				}

				EmployeeJob job = CurrentEmployee.Jobs.FirstOrDefault(i => i.JobId == shiftToUpdate.JobId);
				if (job != null)
				{
					shiftToUpdate.PayRate = job.PayRate;
				}
			}

			// A new shift is returned to the caller through CurrentShift.
			if (CurrentShift == null)
			{
				CurrentShift = shiftToUpdate; // if its a new shift we should add it
			}

			DialogResult = true;
		}

		/// <summary>
		/// Inverts Location.GetLocalTime in two steps. The wall time is first treated as UTC to
		/// estimate the offset, and the offset is then recomputed at the estimated instant, which
		/// handles an offset that differs between the two instants. Example at a fixed UTC-5: guess
		/// 10:00Z gives local 05:00, an offset of -5h and utc 15:00Z; local(15:00Z) is 10:00, the
		/// offset is again -5h, and the result is 15:00Z.
		/// </summary>
		private static DateTime ToUtcFromLocationTime(DateTime locationTime)
		{
			var location = PosWindowsClient.ClientInterface.Settings.Options.Location;
			var guess = DateTime.SpecifyKind(locationTime, DateTimeKind.Utc);
			var utc = guess - (location.GetLocalTime(guess) - guess);
			return guess - (location.GetLocalTime(utc) - utc);
		}

		/// <summary>
		/// Breaks can be added only to an existing shift, and at least one break type must be
		/// configured.
		/// </summary>
		private void OnButNewClick(object sender, RoutedEventArgs e)
		{
			if (CurrentShift != null)
			{
				var breakTypes = GetBreakTypes();
				if (breakTypes.Count == 0)
				{
					PosClientMessageBox.Show(UserMessages.NoShiftBreakTypes);
					return;
				}

				var editBreak = new EditBreak { BreakTypes=breakTypes, CurrentShift = CurrentShift, Owner = this };
				if (editBreak.ShowDialog().Value)
				{
					IsDirty = true;
					var newBreak = editBreak.CurrentBreak;
					CurrentShift.AddBreak(newBreak);
					_listBoxBreaks.ItemsSource = null;
					_listBoxBreaks.ItemsSource = CurrentShift.Breaks;
					_listBoxBreaks.SelectedItem = newBreak;
				}
			}
		}

		/// <summary>
		/// The dialog edits a clone, so cancelling leaves the listed break untouched; on OK the
		/// clone replaces the original at the same index.
		/// </summary>
		private void OnButEditClick(object sender, RoutedEventArgs e)
		{
			var shift = CurrentShift;
			if (shift == null)
			{
				return;
			}

			var shiftBreak = _listBoxBreaks.SelectedItem as Break;
			if(shiftBreak == null)
			{
				return;
			}

			var editBreak = new EditBreak { BreakTypes = GetBreakTypes(), CurrentBreak = shiftBreak.Clone(), CurrentShift = shift, Owner = this };
			if (editBreak.ShowDialog() == true)
			{
				// The index is found using the original break reference from the displayed list.
				int index = shift.Breaks.IndexOf(shiftBreak);
				var clonedBreak = editBreak.CurrentBreak;
				CurrentShift.Breaks[index] = clonedBreak;
				CurrentShift.UpdateModifiedTime();
				// An unchanged break keeps any earlier dirty state.
				IsDirty = IsDirty || editBreak.IsDirty;
				_listBoxBreaks.ItemsSource = null;
				_listBoxBreaks.ItemsSource = shift.Breaks;
				_listBoxBreaks.SelectedItem = clonedBreak;
			}
		}

		/// <summary>
		/// Runs only after a Yes answer. Afterwards the first remaining break, or nothing, is
		/// selected.
		/// </summary>
		private void OnButDeleteClick(object sender, RoutedEventArgs e)
		{
			var shiftBreak = _listBoxBreaks.SelectedItem as Break;
			if(shiftBreak != null)
			{
				if (PosClientMessageBox.Show(UserMessages.DoYouWantToDeleteThisBreak,
					 MessageBoxButtonType.YesNo, MessageBoxIconType.Alert) ==
					 MessageBoxResult.Yes)
				{
					IsDirty = true;
					CurrentShift.RemoveBreak(shiftBreak);
					_listBoxBreaks.ItemsSource = null;
					_listBoxBreaks.ItemsSource = CurrentShift.Breaks;
					_listBoxBreaks.SelectedItem = CurrentShift.Breaks.FirstOrDefault();
				}
			}
		}

		private void OnShiftStartedDateMouseDown(object sender, MouseButtonEventArgs e)
		{
			// The selectable range spans from the earlier to the later of the business date and
			// today. The initial date is the parsed text, falling back to today.
			var datePicker = new DatePickerModal
			{
				MaximumDate = Syrator.DateTimeHelper.Max(_state.BusinessDate, DateTime.Now.Date),
				MinimumDate = Syrator.DateTimeHelper.Min(_state.BusinessDate, DateTime.Now.Date),
				MonthButtonVisibility = Visibility.Hidden,
				MultipleDayButtonVisibility = Visibility.Hidden,
				MultipleYearButtonVisibility = Visibility.Hidden,
				SingleYearButtonVisibility = Visibility.Hidden
			};
			DateTime dt;
			datePicker.SelectedDate = DateTime.TryParse(_startDate.Text, out dt) ? dt : DateTime.Now.Date;
			if (datePicker.Show())
			{
				var date = datePicker.SelectedDate.ToShortDateString();
				// IsDirty is set only when the chosen date differs from the text already shown.
				if (_startDate.Text != date)
				{
					IsDirty = true;
					_startDate.Text = date;
				}
			}
		}

		private void OnShiftEndedDateMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Same range and initial-date rules as the start date picker, applied to the end date
			// field.
			var datePicker = new DatePickerModal
			{
				MaximumDate = Syrator.DateTimeHelper.Max(_state.BusinessDate, DateTime.Now.Date),
				MinimumDate = Syrator.DateTimeHelper.Min(_state.BusinessDate, DateTime.Now.Date),
				MonthButtonVisibility = Visibility.Hidden,
				MultipleDayButtonVisibility = Visibility.Hidden,
				MultipleYearButtonVisibility = Visibility.Hidden,
				SingleYearButtonVisibility = Visibility.Hidden
			};
			DateTime dt;
			datePicker.SelectedDate = DateTime.TryParse(_endDate.Text, out dt) ? dt : DateTime.Now.Date;
			if (datePicker.Show())
			{
				var date = datePicker.SelectedDate.ToShortDateString();
				if (_endDate.Text != date)
				{
					IsDirty = true;
					_endDate.Text = date;
				}
			}
		}

		private void OnTipsPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox == null)
			{
				return;
			}

			string newAmount;
			string title = EditorCaptions.EnterTipsAmount;
			decimal decimalValue;
			// Unparseable text starts the pad at zero.
			if(!decimal.TryParse(textBox.Text, out decimalValue))
			{
				decimalValue = .00M;
			}

			// Scales the amount to minor units for the numeric pad; with a precision of 2, 12.50
			// becomes 1250.
			decimalValue = decimalValue * ((decimal)Math.Pow(10, OrderingFunctionHelper.DefaultCurrencyPrecision));

			if (OrderingFunctionHelper.GetCurrencyFromNumericPadModal(this, title, decimalValue.ToString(), out newAmount))
			{
				textBox.Text = newAmount;
			}

			textBox.Focus();
		}

		/// <summary>
		/// Mirrors the edit-mode subscription made in OnLoaded.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (_isEditMode)
			{
				PosWindowsClient.Instance.EventProcessed -= OnClientEventProcessed;
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Maps each handled event type to the affected shift id and ignores all other types. A
		/// clock-out finds its shift by number, and break events use the employee's current shift.
		/// </summary>
		void OnClientEventProcessed(object sender, PosEventArgs e)
		{
			Guid shiftId;
			switch (e.EventData.Type)
			{
				case Pos.State.Events.Event.ShiftDeleted:
					{
						var ev = e.EventData as DeleteShiftEvent;
						shiftId = ev.ShiftId;
					}
					break;
				case Pos.State.Events.Event.ShiftUpdated:
					{
						var ev = e.EventData as UpdateShiftEvent;
						shiftId = ev.EmployeeInformation.Shift.Id;
					}
					break;
				case Pos.State.Events.Event.ClockedOut:
					{
						var ev = e.EventData as ClockOutEvent;
						var employeeState = _state.GetEmployeeState(ev.ClockOutEmployeeId);
						var shift = employeeState.Shifts.GetByNumber(ev.ShiftNumber);
						shiftId = shift.Id;
					}
					break;
				case Pos.State.Events.Event.BreakEnded:
					{
						var ev = e.EventData as EndBreakEvent;
						var employeeState = _state.GetEmployeeState(ev.TargetEmployeeId);
						shiftId = employeeState.Shifts.CurrentShift.Id;
					}
					break;
				case Pos.State.Events.Event.BreakStarted:
					{
						var ev = e.EventData as StartBreakEvent;
						var employeeState = _state.GetEmployeeState(ev.EmployeeId);
						shiftId = employeeState.Shifts.CurrentShift.Id;
					}
					break;
				default:
					return;
			}

			// Only the shift being edited is reloaded. Its controls are overwritten with the
			// state's version, discarding unsaved edits, and the clone keeps dialog edits off the
			// state's own object.
			if (shiftId == CurrentShift.Id)
			{
				//update the shift editor
				var employeeState = _state.GetEmployeeState(CurrentShift.EmployeeId);
				var shift = employeeState.Shifts.GetById(shiftId);

				// Tell the refresh to pull in the updated shift.
				CurrentShift = shift.Clone();

				// Refresh is queued on the dispatcher instead of running inside the event handler.
				DispatcherService.BeginInvoke(Refresh);
			}
		}
	}

	/// <summary>
	/// Turns a break type id into the caption "Type" plus the type's name from labor settings. A
	/// non-int value, an unknown id or an empty name gives "Type" plus the NA caption.
	/// </summary>
	public class BreakTypeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string naValue = EditorCaptions.Type + EditorCaptions.NA;
			if (value is int)
			{
				foreach (var p in PosWindowsClient.ClientInterface.Settings.Options.Labor.Breaks.Types)
				{
					if (p.Id == (int)value)
					{
						return string.IsNullOrEmpty(p.Name) ? naValue : EditorCaptions.Type + p.Name;
					}
				}
			}
			return naValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// A non-DateTime value or DateTime.MinValue yields an empty string.
	/// </summary>
	public class DateToShortDateConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string retVal = string.Empty;

			if (value is DateTime)
			{
				var date = (DateTime)value;
				if (DateTime.MinValue == date)
				{
					return retVal;
				}

				return date.ToShortDateString();
			}

			return retVal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Converts to location time before the MinValue check, so the check applies to the converted
	/// value.
	/// </summary>
	public class LocalizingDateToShortDateConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string retVal = string.Empty;

			if (value is DateTime)
			{
				var date = PosWindowsClient.ClientInterface.Settings.Options.Location.GetLocalTime((DateTime)value);
				if (DateTime.MinValue == date)
				{
					return retVal;
				}

				return date.ToShortDateString();
			}

			return retVal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Same as the localizing date converter, but outputs the short time pattern.
	/// </summary>
	public class DateToShortTimeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string retVal = string.Empty;

			if (value is DateTime)
			{
				var date = PosWindowsClient.ClientInterface.Settings.Options.Location.GetLocalTime((DateTime)value);
				if (DateTime.MinValue == date)
				{
					return retVal;
				}

				return date.ToShortTimeString();
			}

			return retVal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
