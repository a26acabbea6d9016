using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Labor
{
    /// <summary>
    /// Defines the <see cref="Shifts" />
    /// </summary>
    [XmlSerializeKey("Id")]
    public class Shifts : Dictionary<Guid, Shift>, ISerialize, IXmlSerialize
    {
        #region Properties
        /// <summary>
        /// Gets a value indicating whether IsEmployeeOnBreak
        /// </summary>
        public bool IsEmployeeOnBreak
        {
            get
            {
                // Read once so the null check and the break check see the same shift.
                Shift shift = CurrentShift;
                return shift == null ? false : shift.Breaks.IsEmployeeOnBreak;
            }
        }

        /// <summary>
        /// Gets the CurrentShift
        /// </summary>
        public Shift CurrentShift => Values.FirstOrDefault(i => !i.Deleted && i.EndTime == DateTime.MinValue);

        #endregion

        #region Methods

        /// <summary>
        /// The GetById
        /// </summary>
        /// <param name="shiftId">The shiftId<see cref="Guid"/></param>
        /// <returns>The <see cref="Shift"/></returns>
        public Shift GetById(Guid shiftId)
        {
            // TryGetValue leaves shift null when the Id is absent, so callers get null rather than
            // an exception.
            Shift shift = null;
            TryGetValue(shiftId, out shift);
            return shift;
        }

        /// <summary>
        /// The GetByNumber
        /// </summary>
        /// <param name="shiftNumber">The shiftNumber<see cref="byte"/></param>
        /// <returns>The <see cref="Shift"/></returns>
        public Shift GetByNumber(byte shiftNumber)
        {
            // Linear search; shift numbers should be unique per employee for this to find the
            // right one.
            foreach (Shift shift in Values)
            {
                if (shift.Number == shiftNumber)
                    return shift;
            }
            return null;
        }

        /// <summary>
        /// The GetOverlappingShift
        /// </summary>
        /// <param name="shift">The shift<see cref="Shift"/></param>
        /// <returns>The <see cref="Shift"/></returns>
        public Shift GetOverlappingShift(Shift shift)
        {
            // Strict bounds, so a shift that starts exactly when another ends does not count as
            // overlapping.
            Func<DateTime, DateTime, DateTime, bool> timeWithInRange = (dateTime, start, end) => (dateTime > start && dateTime < end);

            // Returns the first other, non-deleted shift that overlaps, or null. A shift with no
            // end time is only compared when one side is still open and its start falls inside the
            // other, closed shift.
            return this.FirstOrDefault(
                x => x.Value.Id != shift.Id &&                              // Same Shift
                !x.Value.Deleted &&                                         // Deleted Shift
                ((x.Value.EndTime != DateTime.MinValue &&                     // Ignore Clocked in Entries
                shift.EndTime != DateTime.MinValue &&                       // Ignore Clocked in entries
                (timeWithInRange(shift.StartTime, x.Value.StartTime, x.Value.EndTime) ||   // shift StartTime with in x shift range
                timeWithInRange(shift.EndTime, x.Value.StartTime, x.Value.EndTime) ||   // shift EndTime with in x shift range
                timeWithInRange(x.Value.StartTime, shift.StartTime, shift.EndTime) || // x shift startTime with in shift time range
                timeWithInRange(x.Value.EndTime, shift.StartTime, shift.EndTime))) || // x shift endTime with in shift time range
                (shift.EndTime == DateTime.MinValue && x.Value.EndTime != DateTime.MinValue && timeWithInRange(shift.StartTime, x.Value.StartTime, x.Value.EndTime)) // shift isn't clocked out and x is and start time is part of x shift
                || (shift.EndTime != DateTime.MinValue && x.Value.EndTime == DateTime.MinValue && timeWithInRange(x.Value.StartTime, shift.StartTime, shift.EndTime))) // x shift isn't clocked out and shift is and x start time is part of shift
                ).Value;
        }

        public void Add(Shift shift)
        {
            // Keyed by the shift's own Id; a duplicate Id throws ArgumentException from
            // Dictionary.
            base.Add(shift.Id, shift);
        }

        /// <summary>
        /// The StartNewShift
        /// </summary>
        /// <param name="businessDate">The businessDate<see cref="DateTime"/></param>
        /// <param name="employeeId">The employeeId<see cref="int"/></param>
        /// <param name="startTime">The time<see cref="DateTime"/></param>
        /// <param name="jobId">The jobId<see cref="int"/></param>
        /// <param name="shiftId">The shiftId<see cref="Guid"/></param>
        /// <param name="shiftNumber">The shiftNumber<see cref="byte"/></param>
        /// <param name="payRate">The payRate<see cref="decimal"/></param>
        /// <returns>The <see cref="byte"/></returns>
        public byte StartNewShift(DateTime businessDate, int employeeId, DateTime startTime, int jobId, Guid shiftId, byte shiftNumber, decimal payRate, bool selfBanking)
        {
            Shift shift = new Shift
            {
                Id = shiftId,
                BusinessDate = businessDate,
                EmployeeId = employeeId,
                Number = shiftNumber,
                StartTime = startTime,
                JobId = jobId,
                PayRate = payRate,
                SelfBanking = selfBanking,
            };
            // The start time is relabelled as UTC without converting, so ModifiedTime holds the
            // clock reading unchanged. For example, 09:00 local becomes 09:00 +00:00.
            shift.ModifiedTime = DateTime.SpecifyKind(shift.StartTime, DateTimeKind.Utc).ToUniversalTime();
            Add(shift);
            return shift.Number;
        }

        /// <summary>
        /// The EndShift
        /// </summary>
        /// <param name="shiftNumber">The shiftNumber<see cref="byte"/></param>
        /// <param name="endTime">The endTime<see cref="DateTime"/></param>
        /// <param name="declaredTips">The declaredTips<see cref="decimal"/></param>
        /// <param name="clockOutBusinessDate">The clockOutBusinessDate<see cref="DateTime"/></param>
        /// <returns>The <see cref="Shift"/></returns>
        public Shift EndShift(byte shiftNumber, DateTime endTime, decimal declaredTips, DateTime clockOutBusinessDate)
        {
            // get shift
            Shift shift = GetByNumber(shiftNumber);
            // Returns null if no shift carries this number, and nothing changes.
            if (shift != null)
            {
                shift.DeclaredTips = declaredTips;
                shift.EndTime = endTime;
                shift.ClockOutBusinessDate = clockOutBusinessDate;
                // Set last, because the setters above have each reset ModifiedTime to now.
                shift.ModifiedTime = DateTime.SpecifyKind(shift.EndTime, DateTimeKind.Utc).ToUniversalTime();
            }

            return shift;
        }
        #endregion

        #region Serialize

        void ISerialize.Read(IReader reader)
        {
            // Keys are read before each value, matching the pairs written below.
            var shiftCount = reader.ReadInt32();
            for (int i = 0; i < shiftCount; i++)
            {
                var key = reader.ReadGuid();
                var value = reader.ReadObject<Shift>();

                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<Guid, Shift> item in this)
            {
                var key = item.Key;
                writer.WriteGuid(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }

        #endregion

        #region IXmlSerialize

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // XML keys are taken from each shift's Id rather than stored separately.
            reader.ReadObjectDictionaryItems<Guid, Shift>("Shift", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Shift", this);
        }

        #endregion IXmlSerialize
    }
}
