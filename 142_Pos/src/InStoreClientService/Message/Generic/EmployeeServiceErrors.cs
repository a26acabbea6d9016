using System.ComponentModel;

namespace Pos.InStoreClientService.Message.Generic
{
    /// <summary>
    /// Enumeration of errors that can happen while trying to GET an employee
    /// </summary>
    public enum EmployeeServiceErrors : byte
    {
        /// <summary>
        /// {0} is a format placeholder filled in when the message is built.
        /// </summary>
        [Description("Employee ID less than 1 OR {0} not specified.")]
        BadRequest = 0,

        [Description("Employee not found.")]
        EmployeeNotFound = 1,

        [Description("Employee data updated time is null.")]
        NullUpdatedTime = 2,
    }
}
