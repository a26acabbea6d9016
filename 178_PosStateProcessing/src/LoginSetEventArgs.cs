/*
 * Carries a login set for an employee: login type, raw data, optional consent date and timestamp.
 * The constructor rejects a default employee id, default timestamp and null data, while
 * consentDate may be null. All properties are get-only, so values are fixed once constructed.
 */
using System;
using Pos.State.Data;

namespace Pos.State.Processing
{
    public class LoginSetEventArgs : EventArgs
    {
        public DateTime? ConsentDate { get; }

        public byte[] Data { get; }

        public int EmployeeId { get; }

        public LoginType LoginType { get; }

        public DateTime Timestamp { get; }

        public LoginSetEventArgs(int employeeId, LoginType loginType, byte[] data, DateTime? consentDate, DateTime timestamp)
        {
            EmployeeId = Utilities.Guard.ArgumentNotDefault(employeeId, nameof(employeeId));
            LoginType = loginType;
            Data = Utilities.Guard.ArgumentNotNull(data, nameof(data));
            ConsentDate = consentDate;
            Timestamp = Utilities.Guard.ArgumentNotDefault(timestamp, nameof(timestamp));
        }
    }
}
