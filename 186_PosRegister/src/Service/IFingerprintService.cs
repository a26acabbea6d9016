using System;
using Pos.Synchronization.Fingerprint;

namespace Pos.Register.Service
{
    using FingerprintData = Pos.Synchronization.Fingerprint.FingerprintData;

    /// <summary>
    /// The register's stored fingerprints and consent dates, kept in step with the data store, and
    /// the employee a scanned fingerprint belongs to.
    /// </summary>
    public interface IFingerprintService
    {
        /// <summary>
        /// Raised when an employee's fingerprint is enrolled or their consent date changes.
        /// </summary>
        EventHandler<FingerprintDataUpdatedEventArgs> FingerprintDataUpdated { get; set; }

        void AddFingerprint(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime);

        void DeleteFingerprint(int employeeId);

        void DeleteFingerprintAndConsent(int employeeId);

        Employee GetEmployeeByFingerprint(byte[] fingerprint);

        FingerprintData GetFingerprint(int employeeId);

        FingerprintTimestamps GetTimestamps();

        void OnFingerprintEnrolled(int employeeId, byte[] fingerprint, DateTime? consentDate, DateTime modifiedTime);

        void UpdateConsentDate(int employeeId, DateTime consentDate, DateTime modifiedTime);

        void UpdateFingerprint(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime);
    }
}
