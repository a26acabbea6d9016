/*
 * Routes labor schedule reads to one of two repositories and applies every change to both. Each
 * read method checks the feature flag "InStore.UseSQLiteForLocalDataStorage" on that call. When
 * the flag is off it uses the legacy repository, and when it is on it uses the other repository.
 * Delete, insert and update run on the legacy repository first and then on the other, so both hold
 * the same schedules whichever one later serves reads. A throw from the legacy call stops the
 * second one from running.
 */
using System;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Foundation;
using Pos.Register.Interfaces.DataAccess;
using Pos.Synchronization.LaborSchedule;

namespace Pos.Register.Data.Decorators
{
    public class LaborScheduleDecorator : ILaborScheduleRepository
    {

        private readonly ILaborScheduleRepository _legacyLaborScheduleRepository;
        private readonly ILaborScheduleRepository _laborScheduleRepository;
        private readonly IFeatureFlagValueService _featureFlagService;

        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException here rather than
        /// on first use.
        /// </summary>
        public LaborScheduleDecorator(ILaborScheduleRepository legacyLaborScheduleRepository, ILaborScheduleRepository laborScheduleRepository, IFeatureFlagValueService featureFlagService)
        {
            _legacyLaborScheduleRepository = legacyLaborScheduleRepository ?? throw new ArgumentNullException(nameof(legacyLaborScheduleRepository));
            _laborScheduleRepository = laborScheduleRepository ?? throw new ArgumentNullException(nameof(laborScheduleRepository));
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
        }

        public void DeleteLaborSchedule(DateTime businessDate)
        {
            // The delete is applied to both stores so a later read finds no schedule for this date
            // in either one.
            _legacyLaborScheduleRepository.DeleteLaborSchedule(businessDate);
            _laborScheduleRepository.DeleteLaborSchedule(businessDate);  
        }

        public LaborScheduleDay GetLaborSchedule(DateTime businessDate)
        {
            // Example: flag off, so ReadFromLegacyRepository is true and the day comes from the
            // legacy repository.
            if (ReadFromLegacyRepository())
            {
                return _legacyLaborScheduleRepository.GetLaborSchedule(businessDate);
            }
            return _laborScheduleRepository.GetLaborSchedule(businessDate);
        }

        public LaborScheduleInfo GetLaborScheduleInfo(DateTime businessDate)
        {
            if (ReadFromLegacyRepository())
            {
                return _legacyLaborScheduleRepository.GetLaborScheduleInfo(businessDate);
            }
            return _laborScheduleRepository.GetLaborScheduleInfo(businessDate);
        }

        /// <summary>
        /// Both overloads follow the same flag check; this one takes no date range.
        /// </summary>
        public LaborScheduleTimestamps GetLaborScheduleTimestamps()
        {
            if (ReadFromLegacyRepository())
            {
                return _legacyLaborScheduleRepository.GetLaborScheduleTimestamps();
            }
            return _laborScheduleRepository.GetLaborScheduleTimestamps();
        }

        public LaborScheduleTimestamps GetLaborScheduleTimestamps(DateRange dateRange)
        {
            if (ReadFromLegacyRepository())
            {
                return _legacyLaborScheduleRepository.GetLaborScheduleTimestamps(dateRange);
            }
            return _laborScheduleRepository.GetLaborScheduleTimestamps(dateRange);
        }

        public void InsertLaborSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime)
        {
            // The same business date, schedule and modified time go to both repositories.
            _legacyLaborScheduleRepository.InsertLaborSchedule(businessDate, schedule, modifiedTime);
            _laborScheduleRepository.InsertLaborSchedule(businessDate, schedule, modifiedTime);
        }

        public void UpdateLaborSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime)
        {
            // Legacy first; an exception there leaves the second repository unchanged.
            _legacyLaborScheduleRepository.UpdateLaborSchedule(businessDate, schedule, modifiedTime);
            _laborScheduleRepository.UpdateLaborSchedule(businessDate, schedule, modifiedTime);
        }
        
        /// <summary>
        /// The negation maps flag on to the new repository and flag off to the legacy one.
        /// </summary>
        private bool ReadFromLegacyRepository() => !_featureFlagService.GetValue("InStore.UseSQLiteForLocalDataStorage");
    }
}
