/*
 * Modal window that moves the selected parties to another clocked-in table-service employee. The
 * constructor fills the source-employee combo and the destination list. Setting SelectedEmployee
 * reloads the party list, and selecting a party rebuilds the destinations without that party's
 * owner. The transfer handler re-checks the receiver, calls TransferParties for every selected
 * party, clears the current party if it moved, and closes with true. A ClientException is shown
 * and the window stays open.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Windows;
using Pos.Windows;
using Pos.Windows.Exceptions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Pos.State;
using Pos.Register.Resources;

namespace Pos.Register
{
    public partial class TransferPartyWindow : PosBaseWindow
    {
        /// <summary>
        /// Captured once in the constructor; every lookup and the transfer go through it.
        /// </summary>
        readonly ClientInterface _clientInterface;

        /// <summary>
        /// Last selected party, used only to drop its owner from the destinations.
        /// </summary>
        private Party _selectedParty;
        private Employee _selectedEmployee;

        public Employee SelectedEmployee
        {
            get { return _selectedEmployee; }
            set
            {
                // The party list reloads only when the employee actually changes, so setting the
                // same employee again keeps the current selection.
                if (_selectedEmployee != value)
                {
                    _selectedEmployee = value;
                    UpdatedPartyList();
                }
            }
        }

        public TransferPartyWindow()
        {
            InitializeComponent();
            _clientInterface = PosWindowsClient.ClientInterface;
            DataContext = this;

            Loaded += OnLoaded;

            // The window sizes itself from whichever PosBaseWindow is active at construction time.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }

            // The party list is not filled here; the SelectedEmployee setter loads it.
            UpdateEmployees();
            UpdateDestinationEmployees();
        }

        void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        void OnButtonSaveItemClick(object sender, RoutedEventArgs e)
        {
            // Only the first selection is null-checked, but the transfer below uses every selected
            // party.
            var transferredParty = _partyListBox.SelectedItem as Party;

            if (transferredParty == null)
            {
                PosClientMessageBox.Show(UserMessages.SelectPartyToTransfer);
                return;
            }

            var receiver = _employeeListBox.SelectedItem as Employee;

            if (receiver == null)
            {
                PosClientMessageBox.Show(UserMessages.SelectEmployeeToReceiveTransfer);
                return;
            }

            int receiverId = receiver.Id;

            var partyIds = _partyListBox.SelectedItems.Cast<Party>().Select(selectedItem => selectedItem.Id).ToList();
            // The receiver is re-checked at transfer time. It must exist, be clocked in (non-null
            // CurrentJob), and not be a self-banking employee who is checked out.
            var employeeState = _clientInterface.GetEmployeeState(receiverId);
            if (employeeState == null)
            {
                PosClientMessageBox.Show(UserMessages.InvalidEmployee);
                return;
            }
            if (employeeState.CurrentJob == null)
            {
                PosClientMessageBox.Show(UserMessages.EmployeeNotClockedIn);
                return;
            }

            var isSelfBanking = _clientInterface.IsEmployeeSelfBanking(receiverId);
            // An unknown checked-out state (null) counts as checked out, so a self-banking
            // employee with unknown status is refused.
            var isCheckedOut = _clientInterface.IsEmployeeCheckedOut(receiverId) ?? true;
            if (isSelfBanking && isCheckedOut)
            {
                PosClientMessageBox.Show(UserMessages.EmployeeIsCheckedOut);
                return;
            }
            try
            {
                // The current employee's Id is passed as the second argument whichever employee's
                // parties are listed.
                _clientInterface.TransferParties(partyIds, _clientInterface.CurrentEmployeeId, receiverId);
                var currentParty = PartyController.GetCurrent();
                // If the party open on the register was among those moved, it is cleared as the
                // current party.
                if (currentParty != null && partyIds.Contains(currentParty.Id))
                {
                    PartyController.SetCurrent(null);
                }
            }
            catch (ClientException ex)
            {
                // Only ClientException is caught; the message is shown and the window stays open,
                // and other exceptions propagate.
                PosClientMessageBox.Show(ex.Message);
                return;
            }
            DialogResult = true;
        }

        /// <summary>
        /// Return runs the same transfer checks as the Transfer button; Escape closes with
        /// false.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Return)
                {
                    OnButtonSaveItemClick(this, new RoutedEventArgs());
                }
            };

            KeyDown += (o, k) =>
            {
                if (k.Key == Key.Escape)
                {
                    DialogResult = false;
                }
            };

            // Preselects the current employee in the source combo.
            _employeesCombo.SelectedValue = _clientInterface.Settings.Employees.GetById(_clientInterface.CurrentEmployeeId);

            //Only job codes that can access any tab or table can work on other peoples parties, so otherwise hide the combo
            var jobCode = _clientInterface.Settings.Jobs.GetById(_clientInterface.CurrentEmployeeState.CurrentJob.JobId);
            // A missing job record hides the combo too; the line above requires the current
            // employee to have a current job.
            if (jobCode == null || (!jobCode.CanAccessAnyTab && !jobCode.CanAccessAnyTable))
                _employeesCombo.Visibility = Visibility.Collapsed;
        }

        void OnPartyListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // _selectedParty is reset first, but destinations are rebuilt only when a party is
            // selected, so clearing the selection keeps the previous destination list.
            _selectedParty = null;
            var party = _partyListBox.SelectedItem as Party;
            if (party != null)
            {
                _selectedParty = party;
                UpdateDestinationEmployees();
            }
        }

        void UpdateDestinationEmployees()
        {
            var destinationEmployees = new List<Employee>();

            // A destination must be non-deleted and clocked in, and not self-banking and checked
            // out, with null counted as checked out. It must not own the selected party, and its
            // current job must be table service.
            foreach (var employee in _clientInterface.Settings.Employees.Values.Where(i => !i.IsDeleted))
            {
                var employeeState = _clientInterface.GetEmployeeState(employee.Id);
                if (employeeState.CurrentJob != null)
                {
                    var isSelfBanking = _clientInterface.IsEmployeeSelfBanking(employee.Id);
                    var isCheckedOut = _clientInterface.IsEmployeeCheckedOut(employee.Id) ?? true;
                    if (!(isSelfBanking && isCheckedOut))
                    {
                        if (_selectedParty == null || employee.Id != _selectedParty.OwnerEmployeeId)
                        {
                            var jobCode = _clientInterface.Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
                            if (jobCode != null && jobCode.IsTableService)
                            {
                                destinationEmployees.Add(employee);
                            }
                        }
                    }
                }
            }

            // Setting ItemsSource to null before the new list drops the previous items and
            // selection.
            _employeeListBox.ItemsSource = null;
            _employeeListBox.ItemsSource = destinationEmployees;
        }

        void UpdateEmployees()
        {
            var employees = new List<Employee>();

            // Unlike the destinations, this list skips the self-banking check and reads jobs from
            // _clientInterface.Jobs rather than Settings.Jobs.
            foreach (var employee in _clientInterface.Settings.Employees.Values.Where(i => !i.IsDeleted))
            {
                var employeeState = _clientInterface.GetEmployeeState(employee.Id);
                if (employeeState.CurrentJob != null)
                {
                    var job = _clientInterface.Jobs.GetById(employeeState.CurrentJob.JobId);
                    if (job != null && job.IsTableService)
                        employees.Add(employee);
                }
            }

            _employeesCombo.ItemsSource = employees;
        }

        private void UpdatedPartyList()
        {
            var jobCode = _clientInterface.Settings.Jobs.GetById(_clientInterface.CurrentEmployeeState.CurrentJob.JobId);
            var parties = new List<Party>();
            // If a different, non-zero employee is chosen, that employee's transferable parties
            // are listed; otherwise the current employee's open accessible parties are. Both
            // lookups use the current employee's job code.
            if (_selectedEmployee != null && _selectedEmployee.Id != _clientInterface.CurrentEmployeeId && _selectedEmployee.Id != 0)
            {
                parties.AddRange(_clientInterface.Parties.GetTransferableParties(_selectedEmployee.Id, jobCode));
            }
            else
            {
                parties.AddRange(_clientInterface.Parties.GetOpenAccessibleParties(_clientInterface.CurrentEmployeeId, jobCode));
            }

            _partyListBox.ItemsSource = null;
            _partyListBox.ItemsSource = parties;
            // Clears the selection so a transfer needs a fresh pick from the new list.
            _partyListBox.SelectedIndex = -1;
        }
    }
}
