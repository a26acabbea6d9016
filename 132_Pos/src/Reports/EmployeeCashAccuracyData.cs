/*
 * Serializes the employee cash accuracy report: the base report fields, then an
 * EmployeeCashAccuracyDetails list written as a count followed by one detail per employee. Each
 * detail holds an id, a name, an order count and two decimal amounts, read back in the order they
 * were written.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class EmployeeCashAccuracyData : ReportData
    {
        public EmployeeCashAccuracyDetails Details { get; set; }
        public EmployeeCashAccuracyData()
        {
            Details = new EmployeeCashAccuracyDetails();
        }
        /// <summary>
        /// Keeps the passed list by reference rather than copying it.
        /// </summary>
        public EmployeeCashAccuracyData(EmployeeCashAccuracyDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<EmployeeCashAccuracyDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class EmployeeCashAccuracyDetail : ISerialize
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public int OrderCount { get; set; }
        public decimal CashTotal { get; set; }
        /// <summary>
        /// OverShort and CashTotal are carried as given; this type computes neither one from the
        /// other.
        /// </summary>
        public decimal OverShort { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.EmployeeId = reader.ReadInt32();
            this.EmployeeName = reader.ReadString();
            this.OrderCount = reader.ReadInt32();
            this.CashTotal = reader.ReadDecimal();
            this.OverShort = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.EmployeeId);
            writer.WriteString(this.EmployeeName);
            writer.WriteInt32(this.OrderCount);
            writer.WriteDecimal(this.CashTotal);
            writer.WriteDecimal(this.OverShort);
        }

    }

    public sealed class EmployeeCashAccuracyDetails : List<EmployeeCashAccuracyDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set from the stored count before the loop so the list allocates once; a
            // negative count throws from the setter.
            Capacity = count;
            for (int index = 0; index < count; ++index)
            {
                EmployeeCashAccuracyDetail detail = reader.ReadObject<EmployeeCashAccuracyDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Example: three employees write Int32 3 and then three detail records back to back,
            // with no separator between them.
            writer.WriteInt32(Count);
            foreach (EmployeeCashAccuracyDetail detail in this)
            {
                writer.WriteObject(detail);
            }
        }



    }

}
