/*
 * Reads shifts from one of two repositories and applies every shift change to both. Each read
 * checks the feature flag "InStore.UseSQLiteForLocalDataStorage" at call time: off reads the
 * legacy repository, and on reads the other. Deletes and upserts run on the legacy repository
 * first, then on the other.
 */
using System;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Foundation;
using Pos.Register.Interfaces.DataAccess;
using Pos.State.Labor;

namespace Pos.Register.Data.Decorators
{
    public class ShiftDecorator : IShiftRepository
    {
        private readonly IShiftRepository _legacyShiftRepository;
        private readonly IShiftRepository _shiftRepository;
        private readonly IFeatureFlagValueService _featureFlagService;

        /// <summary>
        /// Arguments are stored as given, without null checks.
        /// </summary>
        public ShiftDecorator(IShiftRepository legacyShiftRepository, IShiftRepository shiftRepository, IFeatureFlagValueService featureFlagService)
        {
            _legacyShiftRepository = legacyShiftRepository;
            _shiftRepository = shiftRepository;
            _featureFlagService = featureFlagService;
        }

        public void DeleteShift(Guid shiftId)
        {
            _legacyShiftRepository.DeleteShift(shiftId);
            _shiftRepository.DeleteShift(shiftId);
        }

        public void DeleteShiftsOlderThanDate(DateTime date)
        {
            // The age cut-off is applied to both repositories so old shifts leave both.
            _legacyShiftRepository.DeleteShiftsOlderThanDate(date);
            _shiftRepository.DeleteShiftsOlderThanDate(date);
        }

        public IdList GetEmployeesWithShifts(DateRange dateRange) =>
            ReadFromLegacyRepository() ? _legacyShiftRepository.GetEmployeesWithShifts(dateRange) : _shiftRepository.GetEmployeesWithShifts(dateRange);

        /// <summary>
        /// The optional arguments, defaults included, are passed through unchanged to whichever
        /// repository is chosen.
        /// </summary>
        public Shifts GetShifts(DateRange dateRange, int? employeeId = null, bool includeDeleted = true, DateTimeOffset? lastModifiedDate = null) =>
            ReadFromLegacyRepository() ? _legacyShiftRepository.GetShifts(dateRange, employeeId, includeDeleted, lastModifiedDate) 
                : _shiftRepository.GetShifts(dateRange, employeeId, includeDeleted, lastModifiedDate);

        public Shifts GetShiftTimestamps(DateRange dateRange) =>
            ReadFromLegacyRepository() ? _legacyShiftRepository.GetShiftTimestamps(dateRange) : _shiftRepository.GetShiftTimestamps(dateRange);

        public void UpsertShift(Shift shift)
        {
            // Legacy first: if that upsert throws, the shift is not written to the second
            // repository.
            _legacyShiftRepository.UpsertShift(shift);
            _shiftRepository.UpsertShift(shift);
        }

        /// <summary>
        /// Example: flag off gives true, so reads use _legacyShiftRepository.
        /// </summary>
        private bool ReadFromLegacyRepository() => !_featureFlagService.GetValue("InStore.UseSQLiteForLocalDataStorage");
    }
}
