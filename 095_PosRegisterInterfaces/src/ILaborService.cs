/*
 * Declares a labor-schedule service whose add, update, delete and read members take the same
 * parameters and return the same types as ILaborScheduleRepository's insert, update, delete and
 * get members.
 */
using System;
using Syrator.Foundation;
using Pos.Register.Interfaces.DataAccess;
using Pos.Synchronization.LaborSchedule;

namespace Pos.Register.Interfaces
{
    public interface ILaborService
    {
        void AddSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime);
        void DeleteSchedule(DateTime businessDate);
        LaborScheduleDay GetSchedule(DateTime businessDate);
        LaborScheduleInfo GetScheduleInfo(DateTime businessDate);
        LaborScheduleTimestamps GetTimestamps();
        LaborScheduleTimestamps GetTimestamps(DateRange dateRange);
        /// <summary>
        /// Takes no arguments and returns nothing, so any outcome is not reported to the caller.
        /// </summary>
        void SynchronizeLaborSchedule();
        void UpdateSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime);
    }
}
