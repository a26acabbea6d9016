using System;
using System.Runtime.InteropServices;
using System.Windows;
using Pos.Client;
using Pos.Settings;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// Provides access to an employee object.
    /// </summary>
    [ComVisible(true)]
    public class ScriptableEmployee : ScriptableObject
    {
        #region --- Members / Properties ---

        private Pos.Employee _currentEmployee;
        private Pos.State.EmployeeState _currentEmployeeState;

        private Pos.Windows.IClientInterface _clientInterface
        {
            get { return PosWindowsClient.ClientInterface; }
        }

        private Pos.Settings.ILocationSettings _settings
        {
            get { return PosWindowsClient.ClientInterface.Settings; }
        }

        private Pos.State.IState _state
        {
            get { return PosWindowsClient.ClientInterface.State; }
        }

        internal Pos.Employee CurrentEmployee
        {
            get { return _currentEmployee; }
            set
            {
                _currentEmployee = value;
                // The employee state is fetched once when the employee is set and cached. It is
                // not refreshed when the employee's job or shift later changes.
                _currentEmployeeState = _currentEmployee == null ? null : _clientInterface.GetEmployeeState(_currentEmployee.Id);
            }
        }

        /// <summary>
        /// Returns the current employee's full name.
        /// </summary>
        public string EmployeeFullName
        {
            get
            {
                string empName = "";
                ExceptionProtect(() =>
                {
                    // Only a null name is guarded against. A null employee throws, and the
                    // exception is recorded and rethrown.
                    if (_currentEmployee.FullName != null)
                    {
                        empName = _currentEmployee.FullName;
                    }
                });
                return empName;
            }
        }

        /// <summary>
        /// Returns the current location's name. Note: Spaces are replaced with underscore (_) characters.
        /// </summary>
        public string LocationName
        {
            get
            {
                string locName = "";
                ExceptionProtect(() =>
                {
                    if (_settings.LocationSystemName != null)
                    {
                        // Spaces become underscores so the name can be used as a single token. For
                        // example, "Main Street" becomes "Main_Street".
                        locName = _settings.LocationSystemName.Replace(" ", "_");
                    }
                });
                return locName;
            }
        }

        /// <summary>
        /// Returns the current employee's payroll id.
        /// </summary>
        public string PayrollId
        {
            get
            {
                string payrollId = string.Empty;
                ExceptionProtect(() =>
                {
                    if (_currentEmployee.PayrollId != null)
                    {
                        payrollId = _currentEmployee.PayrollId;
                    }
                });
                return payrollId;
            }
        }

        /// <summary>
        /// Returns the current employee's alternate ID.
        /// </summary>
        public string AlternateId
        {
            get
            {
                string alternateId = string.Empty;
                ExceptionProtect(() =>
                {
                    if (_currentEmployee.AlternateId != null)
                    {
                        alternateId = _currentEmployee.AlternateId;
                    }
                });
                return alternateId;
            }
        }

        /// <summary>
        /// Returns the current employee's id.
        /// </summary>
        public int EmployeeId
        {
            get
            {
                int employeeId = 0;
                ExceptionProtect(() =>
                {
                    if (_currentEmployee != null)
                    {
                        employeeId = _currentEmployee.Id;
                    }
                });
                return employeeId;
            }
        }

        /// <summary>
        /// Returns the current employee's job id. If there is no job assigned then 0 is returned.
        /// </summary>
        public int JobId
        {
            get
            {
                int jobId = 0;
                ExceptionProtect(() =>
                {
                    // A null cached state throws, and that is recorded. A state without a job
                    // gives 0.
                    if (_currentEmployeeState.CurrentJob != null)
                    {
                        jobId = _currentEmployeeState.CurrentJob.JobId;
                    }
                });
                return jobId;
            }
        }

        /// <summary>
        /// Returns the current employee's till number.
        /// </summary>
        public int TillNumber
        {
            get
            {
                int tillNumber = 0;
                ExceptionProtect(() => tillNumber = _clientInterface.GetCurrentEmployeeTillNumber());
                return tillNumber;
            }
        }

        #endregion

        #region --- Constructors ---

        internal ScriptableEmployee(IScriptHost host) : base(host)
        {
        }

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Returns the employee identifier.
        /// </summary>
        /// <returns>String in the format "FirstName_LastName_(PayrollId)_(EmployeeId)"</returns>
        public string GetEmployeeIdentifier()
        {
            // This runs outside ExceptionProtect, so a null employee throws without being
            // recorded. Example output: "Ann_Lee_(P12)_(7)". PayrollId and EmployeeId go through
            // their own guarded getters.
            return string.Format("{0}_{1}_({2})_({3})", _currentEmployee.FirstName, _currentEmployee.LastName, PayrollId, EmployeeId);
        }

        /// <summary>
        /// Retrieves a value indicating whether the current employee can process payments on this terminal's register.
        /// </summary>
        public bool CanProcessPaymentsOnRegister()
        {
            bool canProcessPayments = false;
            ExceptionProtect(() =>
            {
                Pos.State.Till employeeTill = _clientInterface.State.GetEmployeeTill(CurrentEmployee.Id, _clientInterface.CurrentTerminalId);
                // With no till for this employee on this terminal, the answer is false.
                if (employeeTill == null)
                {
                    return;
                }
                if (!employeeTill.IsAssignedToCashDrawer)
                {
                    // A till without a cash drawer allows payments only on a self-banking shift.
                    // The shift chain is not null-checked here, unlike in IsSelfBanking.
                    if (!_currentEmployeeState.Shifts.CurrentShift.SelfBanking)
                    {
                        return;
                    }
                    canProcessPayments = true;
                }
                else
                {
                    Pos.CashDrawer cashDrawer = _settings.CashDrawers.GetById(employeeTill.CashDrawerId);
                    // A till with a drawer allows payments only when that drawer belongs to the
                    // current terminal.
                    canProcessPayments = cashDrawer.TerminalId == _clientInterface.CurrentTerminalId;
                }
            });
            return canProcessPayments;
        }

        /// <summary>
        /// Retrieves a value indicating whether the current employee is logged in as a bar tender.
        /// </summary>
        public bool IsBartender()
        {
            bool result = false;
            ExceptionProtect(() =>
            {
                if (_currentEmployeeState.CurrentJob != null)
                {
                    Pos.Job job = _settings.Jobs.GetById(_currentEmployeeState.CurrentJob.JobId);
                    result = job.IsBartender;
                }
            });
            return result;
        }

        /// <summary>
        /// Retrieves a value indicating whether the current employee is logged in as a hostess.
        /// </summary>
        public bool IsHostess()
        {
            bool result = false;
            ExceptionProtect(() =>
            {
                if (_currentEmployeeState.CurrentJob != null)
                {
                    Pos.Job job = _settings.Jobs.GetById(_currentEmployeeState.CurrentJob.JobId);
                    result = job.IsHostess;
                }
            });
            return result;
        }

        /// <summary>
        /// Retrieves a value indiciating whether the current employee is logged in assigned to a self-banking shift.
        /// </summary>
        public bool IsSelfBanking()
        {
            bool result = false;
            // The null-conditional chain makes a missing state, shift list or current shift report
            // false rather than throwing.
            ExceptionProtect(() => result = (_currentEmployeeState?.Shifts?.CurrentShift != null && _currentEmployeeState.Shifts.CurrentShift.SelfBanking));
            return result;
        }
        #endregion
    }
}
