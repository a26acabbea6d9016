/*
 * Carries a job summary report with report-level minute and cost totals, plus a map from integer
 * key to employee, where each employee holds a map from integer key to per-job totals. The report
 * writes its base fields, its eight totals and then the employee map. Each map writes its count
 * and then key/value pairs, and each employee writes its names before its job map. Every Read
 * consumes fields in the exact order the paired Write emits them.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.Reports
{
    public class JobSummaryByEmployeeData : ReportData
    {
		/// <summary>
		/// Minutes are whole ints and costs are decimals; the report-level totals are stored as set
		/// and are not summed here from Employees.
		/// </summary>
		public int RegularMinutes { get; set; }
		
		public int OvertimeMinutes { get; set; }
		
		public int ExtendedMinutes { get; set; }
		
		public int TotalMinutes { get; set; }
		
		public decimal RegularCost { get; set; }
		
		public decimal OvertimeCost { get; set; }
		
		public decimal ExtendedCost { get; set; }
		
		public decimal TotalCost { get; set; }

        public JobSummaryByEmployeeEmployees Employees { get; set; }

        /// <summary>
        /// Starts with an empty employee map so callers can Add without a null check; Read assigns
        /// whatever ReadObject returns in its place.
        /// </summary>
        public JobSummaryByEmployeeData()
        {
            Employees = new JobSummaryByEmployeeEmployees();
        }

        /// <summary>
        /// After the base fields come the four minute totals, then the four cost totals, then the
        /// employee map; Write uses the same order.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            RegularMinutes = reader.ReadInt32();
            OvertimeMinutes = reader.ReadInt32();
            ExtendedMinutes = reader.ReadInt32();
            TotalMinutes = reader.ReadInt32();
            RegularCost = reader.ReadDecimal();
            OvertimeCost = reader.ReadDecimal();
            ExtendedCost = reader.ReadDecimal();
            TotalCost = reader.ReadDecimal();
            Employees = reader.ReadObject<JobSummaryByEmployeeEmployees>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(RegularMinutes);
            writer.WriteInt32(OvertimeMinutes);
            writer.WriteInt32(ExtendedMinutes);
            writer.WriteInt32(TotalMinutes);
            writer.WriteDecimal(RegularCost);
            writer.WriteDecimal(OvertimeCost);
            writer.WriteDecimal(ExtendedCost);
            writer.WriteDecimal(TotalCost);
            writer.WriteObject(Employees);
        }
    }

    [XmlSerializeIgnore]
    public class JobSummaryByEmployeeEmployeeDetail : ISerialize
    {
        public string EmployeeName { get; set; }


        /// <summary>
        /// SSN and payroll id use the nullable-string read and write methods, so either may be
        /// null, while EmployeeName uses the plain ones.
        /// </summary>
        [SerializeNull]
        public string EmployeeSSN { get; set; }


        [SerializeNull]
        public string PayrollId { get; set; }


        public JobSummaryByEmployeeJobsDetails Jobs { get; set; }

        /// <summary>
        /// Creates an empty job map, which Read overwrites.
        /// </summary>
        public JobSummaryByEmployeeEmployeeDetail()
        {
            Jobs = new JobSummaryByEmployeeJobsDetails();
        }

        void ISerialize.Read(IReader reader)
        { 
            EmployeeName = reader.ReadString();
            EmployeeSSN = reader.ReadStringNull();
            PayrollId = reader.ReadStringNull();
            Jobs = reader.ReadObject<JobSummaryByEmployeeJobsDetails>();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteString(EmployeeName);
            writer.WriteStringNull(EmployeeSSN);
            writer.WriteStringNull(PayrollId);
            writer.WriteObject(Jobs);
        }
    }

    public sealed class JobSummaryByEmployeeEmployees : Dictionary<int, JobSummaryByEmployeeEmployeeDetail>, ISerialize
    {
        /// <summary>
        /// Reads a count and then that many key/value pairs; Dictionary.Add throws
        /// ArgumentException if a key repeats, so a stream with two entries for one key fails
        /// partway. Unlike the list types, no capacity is preset.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<JobSummaryByEmployeeEmployeeDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Pairs are written in the dictionary's enumeration order, key first; for keys 7 and
            // 12 the stream holds 2, 7, employee, 12, employee.
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, JobSummaryByEmployeeEmployeeDetail> pair in this)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class JobSummaryByEmployeeJobDetail : ISerialize
    {
        public string JobName { get; set; }

		public int RegularMinutes { get; set; }
		
		public int OvertimeMinutes { get; set; }
		
		public int ExtendedMinutes { get; set; }
		
		public int TotalMinutes { get; set; }
		
		public decimal RegularCost { get; set; }
		
		public decimal OvertimeCost { get; set; }
		
		public decimal ExtendedCost { get; set; }
		
		public decimal TotalCost { get; set; }

        /// <summary>
        /// Uses the same minute-then-cost layout as the report totals, preceded by the job name.
        /// </summary>
        void ISerialize.Read(IReader reader)
        { 
            JobName = reader.ReadString();
            RegularMinutes = reader.ReadInt32();
            OvertimeMinutes = reader.ReadInt32();
            ExtendedMinutes = reader.ReadInt32();
            TotalMinutes = reader.ReadInt32();
            RegularCost = reader.ReadDecimal();
            OvertimeCost = reader.ReadDecimal();
            ExtendedCost = reader.ReadDecimal();
            TotalCost = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteString(JobName);
            writer.WriteInt32(RegularMinutes);
            writer.WriteInt32(OvertimeMinutes);
            writer.WriteInt32(ExtendedMinutes);
            writer.WriteInt32(TotalMinutes);
            writer.WriteDecimal(RegularCost);
            writer.WriteDecimal(OvertimeCost);
            writer.WriteDecimal(ExtendedCost);
            writer.WriteDecimal(TotalCost);
        }
    }

    public sealed class JobSummaryByEmployeeJobsDetails : Dictionary<int, JobSummaryByEmployeeJobDetail>, ISerialize
    {
        /// <summary>
        /// Reads key/value pairs as JobSummaryByEmployeeEmployees does; a repeated job key throws
        /// from Add.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<JobSummaryByEmployeeJobDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, JobSummaryByEmployeeJobDetail> pair in this)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }
    }
}
