/*
 * One business date in an employee's schedule, with its list of shifts. The date is written before
 * the shifts and read back in the same order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class WeeklyLaborScheduleDay : ISerialize
    {
        #region Properties

        public DateTime BusinessDate { get; set; }

        public WeeklyLaborScheduleShifts Shifts { get; set; }

        #endregion Properties

        #region Initializers

        public WeeklyLaborScheduleDay()
        {
            // A new day starts with an empty shift list, and Read replaces it.
            Shifts = new WeeklyLaborScheduleShifts();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            Shifts = reader.ReadObject<WeeklyLaborScheduleShifts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteObject(Shifts);
        }

        #endregion Serialization
    }
}
