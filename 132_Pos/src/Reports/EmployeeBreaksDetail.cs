using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    /// <summary>
    /// One break record. Only PayrollId is null-aware; EmployeeName uses the plain string methods.
    /// </summary>
    [XmlSerializeIgnore]
    public class EmployeeBreaksDetail : ISerialize
    {
        /// <summary>
        /// A name associated with an employee formatted last, first
        /// </summary>
        public string EmployeeName { get; set; }

        [SerializeNull]
        public string PayrollId { get; set; }

        /// <summary>
        /// A date associated with the break
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        /// A time the break started
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// A time the break ended
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// A bool indicating if the break is paid
        /// </summary>
        public bool Paid { get; set; }

        /// <summary>
        /// The minutes paid (if this is a paid break)
        /// </summary>
        public int PaidMinutes { get; set; }

        /// <summary>
        /// The minutes unpaid (if this is an unpaid break)
        /// </summary>
        public int UnpaidMinutes { get; set; }

        /// <summary>
        /// Order is name, payroll id, business date, start, end, paid flag, paid minutes, unpaid
        /// minutes. Changing it requires the same change in Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            PayrollId = reader.ReadStringNull();
            BusinessDate = reader.ReadDateTime();
            StartTime = reader.ReadDateTime();
            EndTime = reader.ReadDateTime();
            // Paid is stored independently of the two minute counts; nothing here ties them
            // together.
            Paid = reader.ReadBoolean();
            PaidMinutes = reader.ReadInt32();
            UnpaidMinutes = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteStringNull(PayrollId);
            writer.WriteDateTime(BusinessDate);
            writer.WriteDateTime(StartTime);
            writer.WriteDateTime(EndTime);
            writer.WriteBoolean(Paid);
            writer.WriteInt32(PaidMinutes);
            writer.WriteInt32(UnpaidMinutes);
        }
    }

    [XmlSerializeIgnore]
    public sealed class EmployeeBreaksDetails : List<EmployeeBreaksDetail>, ISerialize
    {
        /// <summary>
        /// Count prefix, then each break object; the list is presized to the count.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var breaksDetail = reader.ReadObject<EmployeeBreaksDetail>();
                base.Add(breaksDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var breaksDetail in this)
            {
                writer.WriteObject(breaksDetail);
            }
        }
    }
}
