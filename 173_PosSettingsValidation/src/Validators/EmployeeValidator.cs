/*
 * Validates either a single employee or a whole list, depending on the target's runtime type. A
 * single active employee has its email and non-deleted jobs checked. A list has each live
 * employee's names checked, card numbers and payroll ids compared across employees, and valid
 * location ids checked. Messages carry ErrorCode values so callers can tell the failures apart.
 * IsValidPin is a standalone static check on a PIN string.
 */
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pos.Settings.Validation.Validators
{
    public class EmployeeValidator : NodeSettingsValidator
    {
        #region Constructors, Properties, Indexers, Public Methods and Operators

        /// <summary>
        /// The codes take the implicit values 0 to 6 in declaration order (DuplicateCard is 0,
        /// NoJobs is 6), so inserting a member shifts the codes that follow it.
        /// </summary>
        public enum ErrorCode : int
        {
            DuplicateCard,
            DuplicatePayrollId,
            DuplicatePin,
            InvalidJob,
            InvalidSecurityLevel,
            InvalidEmail,
            NoJobs,
        }

        public EmployeeValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion Constructors, Properties, Indexers, Public Methods and Operators

        #region Private Members

        private Employee Employee { get { return Target as Employee; } }
        /// <summary>
        /// This is non-null only when the target is a List&lt;Employee&gt;, and in that case
        /// Employee is null. ValidateCore chooses its path from this.
        /// </summary>
        private List<Employee> Employees { get { return Target as List<Employee>; } }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This validator needs to be refactored in the future.")]
        public static bool IsValidPin(string pin, bool threeToTwelveDigitPinAllowed)
        {
            if (threeToTwelveDigitPinAllowed)
            {
                return Regex.IsMatch(pin, "^[0-9]{3,12}$");
            }

            return Regex.IsMatch(pin, "^[0-9]{4}$");
        }

        protected override void ValidateCore()
        {
            if (Employees != null)
            {
                ValidateCollection();
            }
            else
            {
                ValidateEmployee();
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This validator needs to be refactored in the future.")]
        private void ValidateEmployee()
        {
            // Terminated employees are accepted without any checks.
            if (Employee.Terminated)
            {
                return;
            }

            // An invalid email ends validation, so job problems are not reported until the address
            // is fixed.
            if (!ValidateEmployeeEmailAddress(Employee.EmailAddress))
            {
                return;
            }

            // Deleted jobs are excluded before counting, so an employee whose only job is deleted
            // gets the no-jobs warning.
            EmployeeJob[] jobs = Employee.Jobs.WhereNotDeleted().ToArray();

            // Currently employees with 0 jobs can't clock in so we'll make sure every active employee has at least one valid job.
            if (jobs.Length == 0)
            {
                // This is a warning, not an error.
                AddSimpleValidationMessage((int)ErrorCode.NoJobs, "No jobs assigned.", ValidationMessageSeverity.Warning);
            }
            else
            {
                foreach (EmployeeJob employeeJob in jobs)
                {
                    // The security level is checked only when the job exists, so each job produces
                    // at most one error.
                    if (ValidationContext.GetKeyedSettingsObject(i => i.Jobs, employeeJob.JobId) == null)
                    {
                        AddIdNotFoundError(employeeJob, (int)ErrorCode.InvalidJob, employeeJob.JobId, "JobId", DataType.Job);
                    }
                    else if (ValidationContext.GetKeyedSettingsObject(i => i.SecurityLevels, employeeJob.SecurityLevelId) == null)
                    {
                        AddIdNotFoundError(employeeJob, (int)ErrorCode.InvalidSecurityLevel, employeeJob.SecurityLevelId, "SecurityLevelId", DataType.SecurityLevel);
                    }
                }
            }
        }

        private void ValidateCollection()
        {
            // Each dictionary maps a value to the full name of the first employee seen with it.
            // Later employees are reported against that first one: if A, B and C share a card, two
            // messages pair B with A and C with A.
            var cards = new Dictionary<string, string>();
            var payrollIds = new Dictionary<string, string>();

            // Deleted employees are skipped entirely, so they can't cause duplicate messages.
            foreach (Employee employee in Employees.Where(i => !i.IsDeleted))
            {
                ValidateEmployeeNameProperties(employee);

                if (employee.CardNumber != null && employee.CardNumber.Length > 0)
                {
                    // Cards are compared after decryption, so two stored values that decrypt to
                    // the same text count as a duplicate.
                    string decryptedCard = Encryptor.Decrypt(employee.CardNumber);
                    string matchedEmployeeName;

                    // Check for duplicate cards
                    if (cards.TryGetValue(decryptedCard, out matchedEmployeeName))
                    {
                        string message = string.Format("Employees '{0}' and '{1}' are configured to use the same card.", employee.GetFullName(), matchedEmployeeName);
                        AddSimpleValidationMessage((int)ErrorCode.DuplicateCard, message, ValidationMessageSeverity.Error);
                    }
                    else
                    {
                        cards.Add(decryptedCard, employee.GetFullName());
                    }
                }

                if (!string.IsNullOrEmpty(employee.PayrollId))
                {
                    string matchedEmployeeName;

                    // Payroll ids are compared with the default string comparer, which is ordinal
                    // and case-sensitive.
                    if (payrollIds.TryGetValue(employee.PayrollId, out matchedEmployeeName))
                    {
                        string message = string.Format("Employees '{0}' and '{1}' are assigned the same Payroll ID.", employee.GetFullName(), matchedEmployeeName);
                        AddSimpleValidationMessage((int)ErrorCode.DuplicatePayrollId, message, ValidationMessageSeverity.Error);
                    }
                    else
                    {
                        payrollIds.Add(employee.PayrollId, employee.GetFullName());
                    }
                }

                // Each location with an id of zero or less gets its own error.
                foreach (EmployeeLocation location in employee.ValidLocations.Where(location => location.Id <= 0))
                {
                    AddSimpleValidationMessage(employee, string.Format(ValidationMessages.EmployeeValidLocationInvalidId, employee.Id, location.Id), ValidationMessageSeverity.Error);
                }
            }
        }

        private bool ValidateEmployeeEmailAddress(string emailAddress)
        {
            // A null, empty or whitespace address is accepted. The method returns false only after
            // it has reported an error.
            if (!string.IsNullOrWhiteSpace(emailAddress) && !Syrator.EmailHelper.ValidateAddress(emailAddress))
            {
                AddSimpleValidationMessage((int)ErrorCode.InvalidEmail, string.Format(ValidationMessages.InvalidEmailAddress, emailAddress), ValidationMessageSeverity.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each of the three names is checked on its own, so one employee can get up to three
        /// messages. A whitespace-only name passes because only null or empty is rejected.
        /// </summary>
        private void ValidateEmployeeNameProperties(Employee employee)
        {
            string employeeNamePropertyRequired = ValidationMessages.EmployeeNamePropertyRequired;

            if (string.IsNullOrEmpty(employee.FirstName))
            {
                AddSimpleValidationMessage(employee, string.Format(employeeNamePropertyRequired, employee.Id, ValidationMessages.FirstName), ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(employee.LastName))
            {
                AddSimpleValidationMessage(employee, string.Format(employeeNamePropertyRequired, employee.Id, ValidationMessages.LastName), ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrEmpty(employee.DisplayName))
            {
                AddSimpleValidationMessage(employee, string.Format(employeeNamePropertyRequired, employee.Id, ValidationMessages.DisplayName), ValidationMessageSeverity.Error);
            }
        }

        #endregion Private Members
    }
}
