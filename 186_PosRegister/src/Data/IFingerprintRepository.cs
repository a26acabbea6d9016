/*
 * Repository contract for fingerprint records keyed by employee id. Each record carries raw
 * template bytes, an optional consent date and a modified time, and every write takes that
 * modified time.
 */
using System;
using System.Collections.Generic;
using Pos.Synchronization.Fingerprint;

namespace Pos.Register.Data
{
    using FingerprintData = Pos.Synchronization.Fingerprint.FingerprintData;

    public interface IFingerprintRepository
    {
        void DeleteFingerprint(int employeeId);

        /// <summary>
        /// Unlike DeleteFingerprint, this variant also removes the stored consent.
        /// </summary>
        void DeleteFingerprintAndConsent(int employeeId);

        List<FingerprintData> GetFingerprints();

        FingerprintData GetFingerprint(int employeeId);

        /// <summary>
        /// The consent date is nullable here, so a fingerprint can be inserted without one.
        /// </summary>
        void InsertFingerprint(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime);

        void UpdateConsentDate(int employeeId, DateTime consentDate, DateTime modifiedTime);

        /// <summary>
        /// This overload and the next differ only in whether a consent date is passed with the new
        /// data.
        /// </summary>
        void UpdateFingerprint(int employeeId, byte[] data, DateTime modifiedTime);

        void UpdateFingerprint(int employeeId, byte[] data, DateTime consentDate, DateTime modifiedTime);
    }
}
