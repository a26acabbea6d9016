/*
 * ValidationException carries a ValidationErrorCode, with details stored in its Data dictionary.
 * ValidationFailure wraps any exception, and ValidationResults collects failures and counts as
 * valid when none were added. Validator looks up employees and jobs in the location settings it is
 * given and throws ValidationException when one is missing, deleted or terminated, or when a job
 * is not assigned to the employee. Its static methods check dates and date ranges and return false
 * instead of throwing.
 */
namespace Pos.Validation
{
    using System;
    using System.Linq;

    using Syrator;
    using Syrator.Foundation;

    using Pos;
    using Pos.Settings;

    /// <summary>
    /// Defines a validation exception.
    /// </summary>
    public class ValidationException : Exception, ISerialize
    {
        #region Private Fields

        /// <summary>
        /// Keeps the enum's zero value when the parameterless constructor is used.
        /// </summary>
        private ValidationErrorCode _errorCode;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of the ValidationException class.
        /// </summary>
        public ValidationException()
        {
        }

        /// <summary>
        /// Initializes an instance of the ValidationException class with an error code.
        /// </summary>
        public ValidationException(ValidationErrorCode errorCode)
        {
            _errorCode = errorCode;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the error code associated with the validation error.
        /// </summary>
        public ValidationErrorCode ErrorCode
        {
            get { return _errorCode; }
        }
        #endregion

        #region ISerialize Members

        /// <summary>
        /// Only the error code is serialized in binary form, as an Int32. Message and Data are
        /// neither written nor read, so a round trip keeps only the code. The cast accepts any
        /// integer without checking its range.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _errorCode = (ValidationErrorCode)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)_errorCode);
        }

        #endregion
    }
}

namespace Pos.Validation
{
    using System;

    /// <summary>
    /// Defines an error that occurred during validation.
    /// </summary>
    public class ValidationFailure
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance of the ValidationFailure class with the exception that occurred.
        /// </summary>
        /// <param name="exception"></param>
        public ValidationFailure(Exception exception)
        {
            // Exception may be null here, but ToString then throws NullReferenceException.
            this.Exception = exception;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the exception that occurred.
        /// </summary>
        public Exception Exception { get; set; }


        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the string representation of a ValidationFailure.
        /// </summary>
        public override string ToString()
        {
            return this.Exception.Message;
        }
        #endregion
    }
}

namespace Pos.Validation
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the results of validation.
    /// </summary>
    public class ValidationResults
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance of the ValidationResults class.
        /// </summary>
        public ValidationResults()
        {
            // Failures is created once and has no setter, so it is never null.
            this.Failures = new List<ValidationFailure>();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value indicating whether validation was successful.
        /// </summary>
        public bool IsValid
        {
            // An instance with no added failures reports valid.
            get { return this.Failures.Count == 0; }
        }

        /// <summary>
        /// Gets a collection of failures that occurred.
        /// </summary>
        public IList<ValidationFailure> Failures { get; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a failure to the validation results.
        /// </summary>
        /// <param name="validationFailure"></param>
        public void AddFailure(ValidationFailure validationFailure)
        {
            // There is no null or duplicate check; each call adds one entry and makes IsValid
            // false.
            this.Failures.Add(validationFailure);
        }
        #endregion
    }
}

namespace Pos.Validation
{
    using System;
    using System.Linq;

    using Syrator;
    using Syrator.Foundation;

    using Pos;
    using Pos.Settings;
    using Employee = Pos.Employee;
    using Job = Pos.Job;

    /// <summary>
    /// Defines a set of standard validation methods for objects.
    /// </summary>
    public class Validator
    {
        #region Private Fields
        private readonly ILocationSettings _settings;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of the Validator class with settings.
        /// </summary>
        /// <param name="locationSettings"></param>
        public Validator(ILocationSettings locationSettings)
        {
            // A null settings object fails at construction rather than at the first lookup.
            _settings = locationSettings ?? throw new System.ArgumentNullException(nameof(locationSettings));
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a valid employee from settings with a specific employee ID.
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public Employee GetValidEmployee(int employeeId)
        {
            var employee = _settings.Employees.GetById(employeeId);

            // A missing employee and a deleted employee both produce EmployeeNotFound. Termination
            // is checked only for employees that exist and are not deleted.
            if (employee == null || employee.IsDeleted)
                throw new ValidationException(ValidationErrorCode.EmployeeNotFound)
                {
                    Data = { { "EmployeeId", $"{employeeId}" } }
                };

            // The EmployeeId entry in Data is stored as a string.
            if (employee.Terminated)
                throw new ValidationException(ValidationErrorCode.EmployeeTerminated)
                {
                    Data = { { "EmployeeId", $"{employeeId}" } }
                };

            return employee;
        }

        /// <summary>
        /// Gets a valid job from settings with a specific job id.
        /// </summary>
        /// <param name="jobId"></param>
        /// <returns></returns>
        public Job GetValidJob(int jobId)
        {
            var job = _settings.Jobs.GetById(jobId);

            // Here the JobId entry is stored as a boxed int, while the employee checks store their
            // IDs as strings.
            if (job == null || job.IsDeleted)
                throw new ValidationException(ValidationErrorCode.JobNotFound)
                {
                    Data = { { "JobId", jobId } }
                };

            return job;
        }

        /// <summary>
        /// Determines whether the specified date range is valid.
        /// </summary>
        /// <param name="dateRange"></param>
        /// <param name="allowFutureDate"></param>
        /// <param name="maximumDuration"></param>
        public static bool IsValidDateRange(DateRange dateRange, bool allowFutureDate = false, TimeSpan? maximumDuration = null)
        {
            // A null range counts as invalid rather than causing an error.
            return dateRange != null && IsValidDateRange(dateRange.Start, dateRange.End, allowFutureDate, maximumDuration);
        }

        /// <summary>
        /// Determines whether the specified date range is valid.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="allowFutureDate"></param>
        /// <param name="maximumDuration"></param>
        public static bool IsValidDateRange(DateTime start, DateTime end, bool allowFutureDate = false, TimeSpan? maximumDuration = null)
        {
            // The checks run left to right and stop at the first failure. A start equal to the end
            // passes. The duration is measured in UTC so values of different kinds compare
            // correctly; for example, a one-day maximum rejects a range 25 hours long.
            if (start > end
                || !IsValidDateTime(start, allowFutureDate)
                || !IsValidDateTime(end, allowFutureDate)
                || maximumDuration.HasValue && end.ToUniversalTime() - start.ToUniversalTime() > maximumDuration.Value
               )
                return false;

            return true;
        }

        /// <summary>
        /// Determine whether a date time value is valid.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="allowFutureDate"></param>
        public static bool IsValidDateTime(DateTime dateTime, bool allowFutureDate = false)
        {
            // A valid value has a year of 2001 or later and passes
            // DateTimeHelper.IsValidSqlDateTime. Unless future dates are allowed, it also must not
            // be later than the current UTC time. ToUniversalTime treats a value of Unspecified
            // kind as local time.
            if (dateTime.Year <= 2000 || !DateTimeHelper.IsValidSqlDateTime(dateTime) || (!allowFutureDate && dateTime.ToUniversalTime() > DateTime.UtcNow))
                return false;

            return true;
        }

        /// <summary>
        /// Determine whether a date time offset value is valid.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="allowFutureDate"></param>
        public static bool IsValidDateTimeOffset(DateTimeOffset dateTime, bool allowFutureDate = false)
        {
            // UtcDateTime has Utc kind, so the conversion inside IsValidDateTime leaves it
            // unchanged and the original offset is honored.
            return IsValidDateTime(dateTime.UtcDateTime, allowFutureDate);
        }

        /// <summary>
        /// Validates an employee ID against settings with employees.
        /// </summary>
        /// <param name="employeeId"></param>
        public void ValidateEmployee(int employeeId)
        {
            // The employee is discarded; only a thrown exception matters.
            GetValidEmployee(employeeId);
        }

        /// <summary>
        /// Validates an employee job (checks to see if the employee is
        /// allowed to performm the written job.
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="jobId"></param>
        public void ValidateEmployeeJob(int employeeId, int jobId)
        {
            // The employee is read through the indexer rather than GetById, and neither IsDeleted
            // nor Terminated is checked, so call ValidateEmployee first when those matter. Any job
            // entry with a matching JobId passes.
            if (_settings.Employees[employeeId].Jobs.Any(i => i.JobId == jobId))
            {
                return;
            }

            // Both IDs are stored in Data as strings.
            throw new ValidationException(ValidationErrorCode.JobNotValidForEmployee)
            {
                Data =
                {
                    { "EmployeeId", $"{employeeId}" },
                    { "JobId", $"{jobId}" }
                }
            };
        }


        /// <summary>
        /// Validates a job ID against settings with jobs.
        /// </summary>
        /// <param name="jobId"></param>
        public void ValidateJob(int jobId)
        {
            // The job is discarded; only a thrown exception matters.
            GetValidJob(jobId);
        }
        #endregion
    }
}
