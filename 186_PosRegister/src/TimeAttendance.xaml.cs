/*
 * Shows the shift maintenance screen: a list of employees, the selected employee's shifts, and
 * buttons to add, edit or delete shifts, end a break or clock someone out. Loaded binds a
 * name-sorted view of employees who are neither deleted nor terminated, and subscribes to the
 * register's processed events; OnClosed removes that subscription. RefreshShifts reloads the
 * shifts from the client's employee state and sets the break and clock-out buttons. It runs when
 * an employee is selected and when shift, employee-setting, business-date or clock-out events
 * arrive. Each change is made through the client, and a ClientException shows its message; add,
 * edit and delete first ask for an edit reason and stop if it returns -1.
 */
namespace Pos.Register
{
    using Pos.Common.Mvvm.Dispatcher;
    using Pos.Register.Printing;
    using Pos.Register.Resources;
    using Pos.Register.StateSynchronization;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Events;
    using Pos.State.Labor;
    using Pos.Windows;
    using Pos.Windows.Enums;
    using Pos.Windows.Exceptions;
    using Pos.Windows.Ordering;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// TimeAttendance shows the shift maintenance window.
    /// </summary>
    public partial class TimeAttendance : PosBaseWindow
    {
        /// <summary>
        /// View over all employees, sorted by FullName, whose filter hides deleted and terminated
        /// ones. It is created again on each Loaded.
        /// </summary>
        private CollectionViewSource _employeeSource;
        /// <summary>
        /// Shortcut to the shared client. Other lines read PosWindowsClient.ClientInterface
        /// directly, which is the same expression.
        /// </summary>
        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        public TimeAttendance()
        {
            InitializeComponent();
            Loaded += this.OnLoaded;

            // Covers the active POS window by copying its size and state, as the other register
            // dialogs do.
            this.Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                Width = this.Owner.ActualWidth;
                Height = this.Owner.ActualHeight;
                WindowState = this.Owner.WindowState;
            }
        }

        /// <summary>
        /// OnLoaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on load and removed in OnClosed, so a closed window stops receiving
            // events.
            RegisterClient.Instance.EventProcessed += this.Client_EventProcessed;

            // EmployeesSource.
            _employeeSource = new CollectionViewSource();
            _employeeSource.Source = PosWindowsClient.ClientInterface.Settings.Employees.Values.OrderBy(em => em.FullName);

            _employeeSource.Filter += (sender1, e1) =>
            {
                // Accept only employees that are neither deleted nor terminated.
                if (e1.Item is Employee em)
                {
                    e1.Accepted = !em.IsDeleted && !em.Terminated;
                }
            };

            // The view is bound rather than the raw source so that the filter applies.
            _listBoxEmployees.ItemsSource = _employeeSource.View;
        }

        private void OnButDoneClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnEmployeesListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.RefreshShifts();
        }

        private void RefreshShifts()
        {
            // With no employee selected, the shift list is cleared and the button states are left
            // as they were.
            if (_listBoxEmployees.SelectedValue is Employee employee)
            {
                // The current shift index is kept, so a refresh after an event keeps the same row
                // selected. An index of -1 (nothing selected) selects the first shift instead.
                int selectedIndex = _listBoxShifts.SelectedIndex;

                if (_listBoxShifts.ItemsSource != null)
                {
                    _listBoxShifts.ItemsSource = null;
                }

                EmployeeState employeeState = PosWindowsClient.ClientInterface.GetEmployeeState(employee.Id);

                // Fill list box with shifts, then select the first item.
                Shift[] shifts = employeeState.Shifts.Values.Where(i => !i.Deleted).ToArray();

                _listBoxShifts.ItemsSource = shifts;
                if (shifts.Length > 0)
                {
                    _listBoxShifts.SelectedIndex = selectedIndex == -1 ? 0 : selectedIndex;
                }

                _selectedEmployeePanel.DataContext = employee;

                // End Break is enabled only while the employee is on break. Clock Out is enabled
                // only when the employee is clocked in and not on break.
                _btnEndBreak.IsEnabled = employeeState.IsOnBreak;
                _btnClockOut.IsEnabled = employeeState.IsClockedIn && !employeeState.IsOnBreak;
            }
            else
            {
                _listBoxShifts.ItemsSource = null;
            }
        }

        private void OnButEditClick(object sender, RoutedEventArgs e)
        {
            if (_listBoxShifts.Items.Count == 0)
            {
                // No shifts available.
                PosClientMessageBox.Show(UserMessages.NoShiftsAvailable);
                return;
            }

            Shift selectedShift = _listBoxShifts.SelectedItem as Shift;
            if (selectedShift == null)
            {
                // No shift selected.
                PosClientMessageBox.Show(Register.Resources.UserMessages.SelectAShift);
                return;
            }

            // The dialog edits a clone, so the listed shift stays unchanged if the user cancels.
            // The original is later printed beside the edited copy.
            Shift shift = selectedShift.Clone();

            EditShift dlg = new EditShift(this.ClientInterface) { CurrentEmployee = _selectedEmployeePanel.DataContext as Employee, CurrentShift = shift, Owner = this };

            // Nothing is saved unless the dialog returns true and reports changes.
            if (dlg.ShowDialog() == true && dlg.IsDirty)
            {
                shift = dlg.CurrentShift;

                // Edit shift: show reasons.
                int reasonId = RegisterFunctionHelper.GetShiftEditReason();
                if (reasonId == -1)
                {
                    return;
                }

                try
                {
                    this.ClientInterface.UpdateShift(reasonId, shift);

                    // Printing happens only after UpdateShift succeeds, only when the labor
                    // options ask for it and the local printer check passes. It passes the
                    // signed-in employee's id.
                    if (this.ClientInterface.Options.Labor.PrintShiftEdits && OrderingUIHelper.CheckLocalPrinter())
                    {
                        RegisterPrintHelper.PrintShiftEdit(PosWindowsClient.ClientInterface.CurrentEmployeeId, selectedShift, shift);
                    }
                }
                catch (ClientException ex)
                {
                    // Failed to update.
                    PosClientMessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Refresh the shifts when a labor related event is processed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_EventProcessed(object sender, PosEventArgs e)
        {
            // Event types not in the list below are ignored.
            Event eventType = e.EventData.Type;

            // Refresh shifts when the business day rolls over, assign shifts or jobs, or employee data changes.
            if (eventType == Event.ShiftAdded ||
                eventType == Event.ShiftUpdated ||
                eventType == Event.ShiftDeleted ||
                (eventType == Event.EmployeeSettingChanged) ||
                (eventType == Event.BusinessDateSet) ||
                (eventType == Event.ClockedOut))
            {
                // The refresh is queued on the dispatcher instead of run inline, because it
                // touches list boxes and buttons.
                Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(this.RefreshShifts);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            RegisterClient.Instance.EventProcessed -= this.Client_EventProcessed;
            base.OnClosed(e);
        }

        private void OnButNewClick(object sender, RoutedEventArgs e)
        {
            Employee selectedEmployee = _selectedEmployeePanel.DataContext as Employee;
            if (selectedEmployee == null)
            {
                return;
            }

            // A new shift needs at least one job on the employee and at least one non-deleted
            // break type in the options. If either is missing, a message is shown and the method
            // stops.
            if (selectedEmployee.Jobs.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.AddShiftEmployeeNoJobs);
                return;
            }

            ClientInterface client = PosWindowsClient.ClientInterface;

            if (client.Options.Labor.Breaks.Types.FirstOrDefault(i => !i.IsDeleted) == null)
            {
                PosClientMessageBox.Show(UserMessages.NoShiftBreakTypes);
                return;
            }

            EditShift dlg = new EditShift(client);
            dlg.CurrentEmployee = selectedEmployee;
            dlg.CurrentShift = null;
            dlg.Owner = this;
            if (dlg.ShowDialog().Value == true)
            {
                // Edit shift: show reasons.
                int reasonId = RegisterFunctionHelper.GetShiftEditReason();
                if (reasonId == -1)
                {
                    return;
                }

                // Before AddShift, the dialog's shift gets the current business date, the
                // employee's id, a new Guid and the next number after the employee's existing
                // shifts. The list is not refreshed here, since a ShiftAdded event triggers
                // RefreshShifts.
                EmployeeState employeeState = client.GetEmployeeState(selectedEmployee.Id);

                Shift newShift = dlg.CurrentShift;
                newShift.BusinessDate = client.BusinessDate;
                newShift.EmployeeId = selectedEmployee.Id;
                newShift.Id = Guid.NewGuid();
                newShift.Number = ShiftHelper.GetNextShiftNumber(employeeState.Shifts);
                try
                {
                    client.AddShift(reasonId, newShift);
                }
                catch (ClientException ex)
                {
                    // Failed to add the shift.
                    PosClientMessageBox.Show(ex.Message);
                }
            }
        }

        private void OnButDeleteShiftClick(object sender, RoutedEventArgs e)
        {
            Shift selectedShift = _listBoxShifts.SelectedItem as Shift;
            if (selectedShift == null)
            {
                return;
            }

            // A shift that is still clocked in can't be deleted.
            if (selectedShift.IsClockedIn)
            {
                PosClientMessageBox.Show(UserMessages.CannotDeleteShiftWhileClockedIn);
                return;
            }

            int reasonId = RegisterFunctionHelper.GetShiftEditReason();
            if (reasonId == -1)
            {
                return;
            }

            try
            {
                // Once a ShiftDeleted event arrives, RefreshShifts drops the shift, because it
                // lists only shifts not marked Deleted.
                this.ClientInterface.DeleteShift(selectedShift.EmployeeId, selectedShift.Id, reasonId);
            }
            catch (ClientException ex)
            {
                // Failed to delete.
                PosClientMessageBox.Show(ex.Message);
            }
        }

        private void OnButEndBreakClick(object sender, RoutedEventArgs e)
        {
            if (_listBoxEmployees.SelectedValue is Employee employee)
            {
                // Asks for confirmation first, and only a Yes answer calls EndBreak.
                if (PosClientMessageBox.Show(UserMessages.EmployeeIsOnBreakEndBreakNow, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                {
                    // Go off break
                    try
                    {
                        PosWindowsClient.ClientInterface.EndBreak(employee.Id);
                    }
                    catch (ClientException ex)
                    {
                        // Failed to go off break.
                        PosClientMessageBox.Show(ex.Message);
                    }
                }
            }
        }

        private void OnButClockOutClick(object sender, RoutedEventArgs e)
        {
            Employee selectedEmployee = _listBoxEmployees.SelectedValue as Employee;
            if (selectedEmployee == null)
            {
                return;
            }

            // The signed-in employee can't clock themselves out from this screen.
            if (selectedEmployee.Id == this.ClientInterface.CurrentEmployeeId)
            {
                PosClientMessageBox.Show(UserMessages.CannotClockOutSelfFromShiftMaintenanceScreen);
                return;
            }

            try
            {
                this.ClientInterface.ClockOut(selectedEmployee.Id, 0m, false);
            }
            catch (ClientException ex)
            {
                // Failed to clock out.
                PosClientMessageBox.Show(ex.Message);
            }
        }
    }
}
