/*
 * One employee's week, made of a name, a total in minutes and an int-keyed map of days, serialized
 * in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class WeeklyLaborScheduleEmployee : ISerialize
    {
        #region Properties

        public string EmployeeName { get; set; }


        /// <summary>
        /// Stored as given. Nothing here sums it from the shifts in Days.
        /// </summary>
        public int TotalMinutes { get; set; }


        public WeeklyLaborScheduleDays Days { get; set; }

        #endregion Properties

        #region Initializers

        public WeeklyLaborScheduleEmployee()
        {
            // A new employee starts with an empty day map, which Read replaces.
            Days = new WeeklyLaborScheduleDays();
        }

        #endregion Initializers

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            TotalMinutes = reader.ReadInt32();
            Days = reader.ReadObject<WeeklyLaborScheduleDays>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteInt32(TotalMinutes);
            writer.WriteObject(Days);
        }

        #endregion Serialization
    }
}
