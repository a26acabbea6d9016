/*
 * Stores each employee's fingerprint template and consent date as one keyed record, using the
 * inherited key-value calls GetById, Insert, Update, Upsert and Delete. Partial updates read the
 * existing record first so that the field not being changed survives. The four-argument
 * UpdateFingerprint and InsertFingerprint instead write a whole new record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Schema;

namespace Pos.Register.Data.DataAccess
{
    using FingerprintData = Pos.Synchronization.Fingerprint.FingerprintData;

    /// <summary>
    /// The employees' fingerprint templates and consent dates in PosRegister.db, one row per
    /// employee (its id, template, consent date and modified time).
    /// </summary>
    public class FingerprintRepository : KeyValueRepository<int, FingerprintData, IRegisterKeyValueSchemaManager>, IFingerprintRepository
    {
        public FingerprintRepository(IRegisterKeyValueSchemaManager schemaManager, ILogger<IRepository<int, FingerprintData>> logger) : base(schemaManager, logger)
        {
        }

        /// <summary>
        /// Clears the template; the consent date stays.
        /// </summary>
        public void DeleteFingerprint(int employeeId)
        {
            // If the employee has no record there is nothing to clear, so the call does nothing;
            // ModifiedTime is not touched here.
            var fingerprint = GetById(employeeId);
            if (fingerprint != null)
            {
                fingerprint.Data = null;
                Update(employeeId, fingerprint);
            }
        }

        public void DeleteFingerprintAndConsent(int employeeId)
        {
            // Removes the whole record, so the template and the consent date both go.
            Delete(employeeId);
        }

        public List<FingerprintData> GetFingerprints()
        {
            return GetAll().ToList();
        }

        public FingerprintData GetFingerprint(int employeeId)
        {
            return GetById(employeeId);
        }

        public void InsertFingerprint(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime)
        {
            Insert(employeeId, new FingerprintData(employeeId, data, consentDate, modifiedTime));
        }

        public void UpdateConsentDate(int employeeId, DateTime consentDate, DateTime modifiedTime)
        {
            // When no record exists yet, a fresh one with no template is built so the consent date
            // can be stored alone; an existing template is kept.
            var fingerprint = GetById(employeeId) ?? new FingerprintData(employeeId, null, modifiedTime);
            fingerprint.ConsentDate = consentDate;
            fingerprint.ModifiedTime = modifiedTime;
            Upsert(employeeId, fingerprint);
        }

        public void UpdateFingerprint(int employeeId, byte[] data, DateTime modifiedTime)
        {
            // Uses the same read-then-upsert pattern, so the consent date of an existing record
            // carries over unchanged.
            var fingerprint = GetById(employeeId) ?? new FingerprintData(employeeId, null, modifiedTime);
            fingerprint.Data = data;
            fingerprint.ModifiedTime = modifiedTime;
            Upsert(employeeId, fingerprint);
        }

        public void UpdateFingerprint(int employeeId, byte[] data, DateTime consentDate, DateTime modifiedTime)
        {
            // Overwrites the record without reading it first, replacing every field at once.
            Upsert(employeeId, new FingerprintData(employeeId, data, consentDate, modifiedTime));
        }
    }
}
