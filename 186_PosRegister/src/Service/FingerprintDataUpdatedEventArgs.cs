using System;

namespace Pos.Register.Service
{
    /// <summary>
    /// An employee's new fingerprint data, as IFingerprintService.FingerprintDataUpdated hands it on.
    /// </summary>
    public class FingerprintDataUpdatedEventArgs : EventArgs
    {
        public FingerprintDataUpdatedEventArgs(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime, bool isReplacement)
        {
            EmployeeId = employeeId;
            Data = data;
            ConsentDate = consentDate;
            ModifiedTime = modifiedTime;
            IsReplacement = isReplacement;
        }

        public DateTime? ConsentDate { get; }

        public byte[] Data { get; }

        public int EmployeeId { get; }

        /// <summary>
        /// True when the data replaces the employee's earlier fingerprint data.
        /// </summary>
        public bool IsReplacement { get; }

        public DateTime ModifiedTime { get; }
    }
}
