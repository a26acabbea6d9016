using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Exceptions;
using Pos.Register.Data;
using Pos.Settings;
using Pos.Synchronization.Fingerprint;

namespace Pos.Register.Service
{
    using FingerprintData = Pos.Synchronization.Fingerprint.FingerprintData;

    public class FingerprintService : IFingerprintService
    {
        /// <summary>
        /// The lock is static, so every FingerprintService instance in the process shares it. One
        /// instance's cache changes and lazy load are serialised against every other instance, not
        /// just its own calls.
        /// </summary>
        private static readonly object _lockObject = new object(); // Used to synchronize changes to the in-memory cache

        private readonly IFingerprintRepository _fingerprintRepository;

        private readonly ILogger<IFingerprintService> _logger;

        private readonly ILocationSettings _locationSettings;

        /// <summary>
        /// Set only after the whole repository set has been added to the cache. If loading throws
        /// partway, the next call reloads into a cache that already holds some entries, and Add
        /// then throws on the duplicate key.
        /// </summary>
        private bool _cacheLoaded;

        /// <summary>
        /// Creates a new <see cref="FingerprintService"/>.
        /// </summary>
        /// <param name="fingerprintRepository">The data store to use for storing fingerprint data.</param>
        /// <param name="locationSettings">Location settings used to dereference <see cref="Employee"/>s in fingerprint data.</param>
        /// <param name="loggerFactory">The <see cref="ILogger"/> factory to use to generate a <see cref="ILogger"/> instance.</param>
        public FingerprintService(IFingerprintRepository fingerprintRepository, ILocationSettings locationSettings, ILoggerFactory loggerFactory)
        {
            _fingerprintRepository = fingerprintRepository ?? throw new ArgumentNullException(nameof(fingerprintRepository));
            _logger = loggerFactory.CreateLogger<IFingerprintService>();
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
        }

        /// <inheritdoc />
        public EventHandler<FingerprintDataUpdatedEventArgs> FingerprintDataUpdated { get; set; }

        /// <summary>
        /// The fingerprint and consent data for all <see cref="Employee"/>s on the current <see cref="Location"/>.
        /// </summary>
        internal Dictionary<int, EmployeeFingerprintData> Cache { get; private set; } = new Dictionary<int, EmployeeFingerprintData>();

        /// <inheritdoc />
        public void AddFingerprint(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime)
        {
            lock (_lockObject)
            {
                // The cache must be loaded before the insert. If it were loaded afterwards, the
                // new row would already be added from the repository, and the Add below would
                // throw on the duplicate key.
                EnsureCacheLoaded();

                _fingerprintRepository.InsertFingerprint(employeeId, data, consentDate, modifiedTime);
                var employee = _locationSettings.Employees.GetById(employeeId);
                var cachedData = new EmployeeFingerprintData(employee, data, consentDate, modifiedTime);
                // Dictionary.Add throws if the employee already has an entry. Callers that may be
                // replacing an entry go through OnFingerprintEnrolled, which routes to
                // UpdateFingerprint instead.
                Cache.Add(employeeId, cachedData);
            }
        }

        /// <inheritdoc />
        public void DeleteFingerprint(int employeeId)
        {
            lock (_lockObject)
            {
                EnsureCacheLoaded();

                if (Cache.ContainsKey(employeeId))
                {
                    // Employee has cached fingerprint or consent date data
                    var data = Cache[employeeId];
                    // When a consent date exists, only the print is cleared and the entry stays,
                    // so the consent date survives. Without consent there is nothing left to keep,
                    // so the whole row and entry go.
                    if (data.ConsentDate.HasValue)
                    {
                        _fingerprintRepository.DeleteFingerprint(employeeId);
                        data.Data = null;
                    }
                    else
                    {
                        _fingerprintRepository.DeleteFingerprintAndConsent(employeeId);
                        Cache.Remove(employeeId);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void DeleteFingerprintAndConsent(int employeeId)
        {
            lock (_lockObject)
            {
                EnsureCacheLoaded();
                _fingerprintRepository.DeleteFingerprintAndConsent(employeeId);
                Cache.Remove(employeeId);
            }
        }

        /// <inheritdoc />
        public Employee GetEmployeeByFingerprint(byte[] fingerprint)
        {
            // The verifier is created outside the lock. A missing native library then fails fast
            // as MissingLibraryException without holding up other cache users.
            FingerprintVerifier fingerprintVerifier;
            try
            {
                fingerprintVerifier = new FingerprintVerifier();
            }
            catch (FileNotFoundException e)
            {
                _logger.LogError(e, "Failed creating FingerprintVerifier");
                throw new MissingLibraryException();
            }

            lock (_lockObject)
            {
                EnsureCacheLoaded();

                // Returns the first entry that matches, in dictionary enumeration order. Entries
                // whose print was deleted but whose consent was kept have null Data and are
                // skipped.
                foreach (var fingerprintData in Cache.Values)
                {
                    if (fingerprintData.Data != null && fingerprintVerifier.Verify(fingerprint, fingerprintData.Data))
                    {
                        return fingerprintData.Employee;
                    }
                }
            }

            return null;
        }

        /// <inheritdoc />
        public FingerprintData GetFingerprint(int employeeId)
        {
            lock (_lockObject)
            {
                EnsureCacheLoaded();
                if (!Cache.TryGetValue(employeeId, out var data))
                {
                    return null;
                }

                // Returns a copy of the fields, so callers cannot alter the cached entry through
                // the result. The byte array itself is still shared.
                return new FingerprintData(data.Employee.Id, data.Data, data.ConsentDate, data.ModifiedTime);
            }
        }

        /// <inheritdoc />
        public FingerprintTimestamps GetTimestamps()
        {
            lock (_lockObject)
            {
                EnsureCacheLoaded();

                return new FingerprintTimestamps(Cache.Values.Select(i => new FingerprintTimestamp(i.Employee.Id, i.ModifiedTime)));
            }
        }

        /// <inheritdoc />
        public void OnFingerprintEnrolled(int employeeId, byte[] fingerprint, DateTime? consentDate, DateTime modifiedTime)
        {
            lock (_lockObject)
            {
                EnsureCacheLoaded();
                bool isReplacement;
                // Both branches re-enter the same lock, which C# locks allow on the owning thread.
                // This keeps the check, the write and the event in a single critical section.
                if (Cache.ContainsKey(employeeId))
                {
                    UpdateFingerprint(employeeId, fingerprint, consentDate, modifiedTime);
                    isReplacement = true;
                }
                else
                {
                    AddFingerprint(employeeId, fingerprint, consentDate, modifiedTime);
                    isReplacement = false;
                }

                // The event is raised while the lock is held. A handler that calls back into this
                // service on another thread and waits for it would deadlock.
                RaiseFingerprintDataUpdated(employeeId, fingerprint, consentDate, modifiedTime, isReplacement);
            }
        }

        /// <inheritdoc />
        public void UpdateConsentDate(int employeeId, DateTime consentDate, DateTime modifiedTime)
        {
            lock (_lockObject)
            {
                // The repository is written before the cache is ensured or looked up. If the
                // employee has no cached entry, one without fingerprint data is added below.
                _fingerprintRepository.UpdateConsentDate(employeeId, consentDate, modifiedTime);

                EnsureCacheLoaded();
                // An employee not yet in the cache gets an entry holding only the consent date.
                var isReplacement = Cache.TryGetValue(employeeId, out var cachedData);
                if (!isReplacement)
                {
                    cachedData = new EmployeeFingerprintData(_locationSettings.Employees.GetById(employeeId), null, consentDate, modifiedTime);
                    Cache.Add(employeeId, cachedData);
                }

                cachedData.ConsentDate = consentDate;
                cachedData.ModifiedTime = modifiedTime;
                RaiseFingerprintDataUpdated(employeeId, cachedData.Data, consentDate, modifiedTime, isReplacement);
            }
        }

        /// <inheritdoc />
        public void UpdateFingerprint(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime)
        {
            lock (_lockObject)
            {
                EnsureCacheLoaded();
                // A null consent date takes the repository overload without consent. The cache
                // still sets ConsentDate to null, so the two may differ if that overload leaves
                // the stored date as it was.
                if (consentDate.HasValue)
                {
                    _fingerprintRepository.UpdateFingerprint(employeeId, data, consentDate.Value, modifiedTime);
                }
                else
                {
                    _fingerprintRepository.UpdateFingerprint(employeeId, data, modifiedTime);
                }

                // Throws KeyNotFoundException when the employee has no entry.
                // OnFingerprintEnrolled calls this only after checking ContainsKey.
                var cachedData = Cache[employeeId];
                cachedData.Data = data;
                cachedData.ConsentDate = consentDate;
                cachedData.ModifiedTime = modifiedTime;
            }
        }

        /// <summary>
        /// Ensures that <see cref="Cache"/> has been loaded from the data store.
        /// </summary>
        internal void EnsureCacheLoaded()
        {
            if (!_cacheLoaded)
            {
                var dataSet = _fingerprintRepository.GetFingerprints();
                var employees = _locationSettings.Employees;
                foreach (var item in dataSet)
                {
                    // Only load fingerprint data that corresponds to an existing Employee.
                    if (employees.TryGetValue(item.EmployeeId, out var employee) && !employee.IsDeleted)
                    {
                        var data = new EmployeeFingerprintData(employee, item.Data, item.ConsentDate, item.ModifiedTime);
                        Cache.Add(employee.Id, data);
                    }
                    else
                    {
                        // Fingerprint data corresponds to an Employee that has been deleted (from the backoffice).
                        // Delete it from the database at startup.
                        _fingerprintRepository.DeleteFingerprintAndConsent(item.EmployeeId);
                    }
                }

                _cacheLoaded = true;
            }
        }

        /// <summary>
        /// Fires <see cref="FingerprintDataUpdated"/> with the specified data.
        /// </summary>
        /// <param name="employeeId">The Id value of the <see cref="Employee"/> whose <see cref="FingerprintData"/> was updated.</param>
        /// <param name="data">The new fingerprint data.</param>
        /// <param name="consentDate">The last date on which consent for fingerprint data was given.</param>
        /// <param name="modifiedTime">The time the fingerprint data was last modified.</param>
        /// <param name="isReplacement">True if the <see cref="FingerprintData"/> for <paramref name="employeeId"/> replaces a previous value; otherwise false</param>
        internal void RaiseFingerprintDataUpdated(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime, bool isReplacement)
        {
            // The delegate is copied before the null check, so a handler removed on another thread
            // cannot cause a null call between the check and the invoke.
            var handler = FingerprintDataUpdated;
            if (handler != null)
            {
                var eventArgs = new FingerprintDataUpdatedEventArgs(employeeId, data, consentDate, modifiedTime, isReplacement);
                // The sender is always null. Handlers must take the employee from the event
                // arguments.
                handler(null, eventArgs);
            }
        }

        /// <summary>
        /// Metadata associated with an <see cref="Employee"/>'s fingerprint and consent data.
        /// </summary>
        internal class EmployeeFingerprintData
        {
            internal EmployeeFingerprintData(Employee employee, byte[] data, DateTime? consentDate, DateTime modifiedTime)
            {
                Employee = employee;
                Data = data;
                ConsentDate = consentDate;
                ModifiedTime = modifiedTime;
            }

            /// <summary>
            /// The most recent date the Employee's consent for fingerprint data was captured.
            /// If <see cref="ConsentDate"/> is null, no consent date exists for the employee.
            /// </summary>
            internal DateTime? ConsentDate { get; set; }

            /// <summary>
            /// The <see cref="Employee"/> whose fingerprint and consent data is being stored.
            /// </summary>
            internal Employee Employee { get; set; }

            /// <summary>
            /// Raw fingerprint data for the <see cref="Employee"/>.
            /// If <see cref="Data"/> is null, no fingerprint data exists for the employee.
            /// </summary>
            internal byte[] Data { get; set; }

            /// <summary>
            /// The time the fingerprint data was last modified.
            /// </summary>
            internal DateTime ModifiedTime { get; set; }
        }
    }
}
