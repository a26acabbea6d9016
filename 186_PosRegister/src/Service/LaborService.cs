using System;
using Syrator.Foundation;
using Pos.Register.Interfaces;
using Pos.Register.Interfaces.DataAccess;
using Pos.Synchronization.LaborSchedule;
using Pos.Windows;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's labor schedules, which its clock in and out and the shift alerts read: one
    /// schedule per business date with its modified time, kept in the register's store. A
    /// synchronization keeps the service host's schedule of the current business date.
    /// </summary>
    public class LaborService : ILaborService
    {
        private readonly ILaborScheduleRepository _repository;
        private readonly ClientInterface _client;

        public LaborService(ILaborScheduleRepository repository, ClientInterface client)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _client = client;
        }

        public void AddSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime) => _repository.InsertLaborSchedule(businessDate, schedule, modifiedTime);

        public void DeleteSchedule(DateTime businessDate) => _repository.DeleteLaborSchedule(businessDate);

        /// <summary>
        /// Null when no schedule is kept for the date.
        /// </summary>
        public LaborScheduleDay GetSchedule(DateTime businessDate) => _repository.GetLaborSchedule(businessDate);

        public LaborScheduleInfo GetScheduleInfo(DateTime businessDate) => _repository.GetLaborScheduleInfo(businessDate);

        public LaborScheduleTimestamps GetTimestamps() => _repository.GetLaborScheduleTimestamps();

        public LaborScheduleTimestamps GetTimestamps(DateRange dateRange) => _repository.GetLaborScheduleTimestamps(dateRange);

        public void SynchronizeLaborSchedule()
        {
            var businessDate = _client.BusinessDate;
            var schedule = _client.GetLaborSchedule(businessDate);
            if (schedule == null)
            {
                return;
            }

            if (_repository.GetLaborScheduleInfo(businessDate) == null)
            {
                AddSchedule(businessDate, schedule, DateTime.UtcNow);
            }
            else
            {
                UpdateSchedule(businessDate, schedule, DateTime.UtcNow);
            }
        }

        public void UpdateSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime) => _repository.UpdateLaborSchedule(businessDate, schedule, modifiedTime);
    }
}
