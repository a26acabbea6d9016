/*
 * Pairs a business date with the shifts scheduled for it and can pick out one employee's shifts.
 * Both formats store the date first and then the shift collection.
 */
namespace Pos
{
    using System;
    using Syrator.Foundation;

    /// <summary>
    /// Represents a scheduled day of labor.
    /// </summary>
    [System.Serializable]
    public class LaborScheduleDay : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LaborScheduleDay"/> class.
        /// </summary>
        public LaborScheduleDay()
        {
            // Starting with an empty collection gives GetShiftsForEmployee and the XML Read, which
            // passes Shifts as its second argument, an instance on a new object.
            Shifts = new ScheduledShifts();
        }

        /// <summary>
        /// Gets the Business Date
        /// </summary>
        public DateTime BusinessDate { get; set; }
        
        /// <summary>
        /// Gets the shifts scheduled for the day.
        /// </summary>
        public ScheduledShifts Shifts { get; set; }

        /// <summary>
        /// Builds a new ScheduledShifts holding the day's shifts whose EmployeeId equals the
        /// argument, in their original order, and leaves the day's own collection unchanged. No
        /// match gives an empty collection, not null. For example, shifts for employees 4, 7 and 4
        /// with an id of 4 yield the first and third shifts.
        /// </summary>
        public ScheduledShifts GetShiftsForEmployee(int employeeId)
        {
            ScheduledShifts shifts = new ScheduledShifts();
            foreach (ScheduledShift scheduledShift in this.Shifts)
            {
                if (scheduledShift.EmployeeId == employeeId)
                {
                    shifts.Add(scheduledShift);
                }
            }
            
            return shifts;
        }

        void ISerialize.Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            Shifts = reader.ReadObject<ScheduledShifts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteObject(Shifts);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            BusinessDate = reader.ReadDateTime(nameof(BusinessDate), BusinessDate);
            Shifts = reader.ReadObject(nameof(Shifts), Shifts);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDateTime(nameof(BusinessDate), BusinessDate);
            writer.WriteObject(nameof(Shifts), Shifts);
        }
    }
}
