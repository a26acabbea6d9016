/*
 * Adapts a repository keyed by business date into labor-schedule operations, where each stored
 * LaborScheduleModel pairs a LaborScheduleDay with its modified time. Writes wrap the caller's day
 * and timestamp in a new model under the date key. Reads return the unwrapped day, the day
 * together with its timestamp, or a list of per-date timestamps built from the stored models.
 */
using System;
using Syrator.Foundation;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Interfaces.DataAccess;
using Pos.Synchronization.LaborSchedule;

namespace Pos.Register.Data.DataAccess
{
    public class LaborScheduleRepository : ILaborScheduleRepository
    {
        private readonly IRepository<DateTime, LaborScheduleModel> _repository;

        /// <summary>
        /// The repository is not null-checked, so a null one fails on first use.
        /// </summary>
        public LaborScheduleRepository(IRepository<DateTime, LaborScheduleModel> repository)
        {
            _repository = repository;
        }

        public void DeleteLaborSchedule(DateTime businessDate)
        {
            _repository.Delete(businessDate);
        }

        public LaborScheduleDay GetLaborSchedule(DateTime businessDate)
        {
            // A date with no stored model yields null rather than an exception.
            var laborScheduleModel = _repository.GetById(businessDate);
            if (laborScheduleModel != null)
            {
                return laborScheduleModel.LaborScheduleDay;
            }
            return null;
        }

        public LaborScheduleInfo GetLaborScheduleInfo(DateTime businessDate)
        {
            var laborScheduleModel = _repository.GetById(businessDate);
            if (laborScheduleModel != null)
            {
                return new LaborScheduleInfo
                {
                    BusinessDate = businessDate,
                    ModifiedTime = laborScheduleModel.ModifiedTime,
                    Schedule = laborScheduleModel.LaborScheduleDay
                };
            }
            return null;
        }

        /// <summary>
        /// Loads and deserializes every stored schedule just to collect its timestamp. The date
        /// recorded comes from the stored day's BusinessDate, not from the row key.
        /// </summary>
        public LaborScheduleTimestamps GetLaborScheduleTimestamps()
        {
            var laborScheduleTimestamps = new LaborScheduleTimestamps();
            foreach (var laborScheduleModel in _repository.GetAll())
            {
                laborScheduleTimestamps.Add(new LaborScheduleTimestamp(laborScheduleModel.LaborScheduleDay.BusinessDate, laborScheduleModel.ModifiedTime));
            }

            return laborScheduleTimestamps;
        }

        /// <summary>
        /// Performs the same full read and filters in memory with dateRange.Contains, so the cost
        /// grows with the number of stored dates rather than the size of the range.
        /// </summary>
        public LaborScheduleTimestamps GetLaborScheduleTimestamps(DateRange dateRange)
        {
            var laborScheduleTimestamps = new LaborScheduleTimestamps();
            foreach (var laborScheduleModel in _repository.GetAll())
            {
                if (dateRange.Contains(laborScheduleModel.LaborScheduleDay.BusinessDate))
                {
                    laborScheduleTimestamps.Add(new LaborScheduleTimestamp(laborScheduleModel.LaborScheduleDay.BusinessDate, laborScheduleModel.ModifiedTime));
                }
            }

            return laborScheduleTimestamps;
        }

        /// <summary>
        /// The stored modified time is the caller's value, not the current clock.
        /// </summary>
        public void InsertLaborSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime)
        {
            var laborScheduleModel = new LaborScheduleModel
            {
                LaborScheduleDay = schedule,
                ModifiedTime = modifiedTime
            };

            _repository.Insert(businessDate, laborScheduleModel);
        }

        public void UpdateLaborSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime)
        {
            var laborScheduleModel = new LaborScheduleModel
            {
                LaborScheduleDay = schedule,
                ModifiedTime = modifiedTime
            };

            // The count that Update returns is discarded, so callers cannot tell whether a row was
            // changed.
            _repository.Update(businessDate, laborScheduleModel);
        }
    }
}
