/*
 * Declares storage for labor schedules keyed by business date: insert, update, delete and read a
 * schedule, read it with its modified time as LaborScheduleInfo, and read timestamps for all dates
 * or a DateRange.
 */
using System;
using Syrator.Foundation;
using Pos.Synchronization.LaborSchedule;

namespace Pos.Register.Interfaces.DataAccess
{
    public interface ILaborScheduleRepository
    {
        void DeleteLaborSchedule(DateTime businessDate);
        LaborScheduleDay GetLaborSchedule(DateTime businessDate);
        LaborScheduleInfo GetLaborScheduleInfo(DateTime businessDate);
        LaborScheduleTimestamps GetLaborScheduleTimestamps();
        LaborScheduleTimestamps GetLaborScheduleTimestamps(DateRange dateRange);
        void InsertLaborSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime);
        void UpdateLaborSchedule(DateTime businessDate, LaborScheduleDay schedule, DateTime modifiedTime);
    }
}
