/*
 * Report data for one week, made of start and end dates, an int-keyed map of employees and an
 * int-keyed map of totals. Each employee holds an int-keyed map of days, and each day holds a list
 * of shifts. Read and Write handle the base fields, both dates, Employees and then Totals, in that
 * order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class WeeklyLaborScheduleData : ReportData
    {
        #region Properties

        public DateTime WeekStartDate { get; set; }

        public DateTime WeekEndDate { get; set; }

        public WeeklyLaborScheduleEmployees Employees { get; set; }

        public WeeklyLaborScheduleTotals Totals { get; set; }

        #endregion Properties

        #region Initialization

        /// <summary>
        /// Only the two maps are created here. Both week dates stay default(DateTime) until they
        /// are set or read.
        /// </summary>
        public WeeklyLaborScheduleData()
        {
            Employees = new WeeklyLaborScheduleEmployees();
            Totals = new WeeklyLaborScheduleTotals();
        }

        #endregion Initialization

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            WeekStartDate = reader.ReadDateTime();
            WeekEndDate = reader.ReadDateTime();
            Employees = reader.ReadObject<WeeklyLaborScheduleEmployees>();
            Totals = reader.ReadObject<WeeklyLaborScheduleTotals>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(WeekStartDate);
            writer.WriteDateTime(WeekEndDate);
            writer.WriteObject(Employees);
            writer.WriteObject(Totals);
        }

        #endregion Serialization
    }
}
