namespace Pos.Validation
{
  /// <summary>
  /// Values that represent errors found during validation.
  /// </summary>
  public enum ValidationErrorCode
  {
    /// <summary>
    /// The Business Date is set to a date in the past.
    /// </summary>
    BusinessDateInPast,
    /// <summary>
    /// The employee is not found in the location.
    /// </summary>
    EmployeeNotFound,
    /// <summary>
    /// The Employee is terminated for a date before the Business Date
    /// </summary>
    EmployeeTerminated,
    /// <summary>
    /// An invalid Business Date
    /// </summary>
    InvalidBusinessDate,
    /// <summary>
    /// An invalid date range.
    /// </summary>
    InvalidDateRange,
    /// <summary>
    /// An invalid shift duration.
    /// </summary>
    InvalidShiftDuration,
    /// <summary>
    /// The Job is not configured in location for the ShiftBreakType.
    /// </summary>
    JobNotFound,
    /// <summary>
    /// The Job is not configured for the Employee.
    /// </summary>
    JobNotValidForEmployee
  }
}
