/*
 * One employee-and-job row with payroll and company codes, regular, overtime and double-time
 * minutes, pay and declared tips. It is serialized in declaration order through paired Read and
 * Write calls.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class EmployeeSummaryByJobWithSalaryItem : ISerialize
    {
        #region Properties

        public String EmployeeName { get; set; }

        /// <summary>
        /// Together with CompanyCode, these are the only fields read and written with the
        /// StringNull calls. The other strings use plain ReadString and WriteString.
        /// </summary>
        [SerializeNull]
        public String PayrollId { get; set; }

        [SerializeNull]
        public String CompanyCode { get; set; }

        public String JobName { get; set; }

        /// <summary>
        /// The minute counts default to 0, and Pay and DeclaredTips default to 0m, until they are
        /// set or read.
        /// </summary>
        public int RegularMinutes { get; set; } = new int();

        public int OvertimeMinutes { get; set; } = new int();

        public int DoubleTimeMinutes { get; set; } = new int();

        public decimal Pay { get; set; } = new decimal();

        public decimal DeclaredTips { get; set; } = new decimal();

        #endregion Properties

        #region Serialization

        /// <summary>
        /// Mirrors Write call for call, so the two methods must be changed together.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            PayrollId = reader.ReadStringNull();
            CompanyCode = reader.ReadStringNull();
            JobName = reader.ReadString();
            RegularMinutes = reader.ReadInt32();
            OvertimeMinutes = reader.ReadInt32();
            DoubleTimeMinutes = reader.ReadInt32();
            Pay = reader.ReadDecimal();
            DeclaredTips = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteStringNull(PayrollId);
            writer.WriteStringNull(CompanyCode);
            writer.WriteString(JobName);
            writer.WriteInt32(RegularMinutes);
            writer.WriteInt32(OvertimeMinutes);
            writer.WriteInt32(DoubleTimeMinutes);
            writer.WriteDecimal(Pay);
            writer.WriteDecimal(DeclaredTips);
        }

        #endregion Serialization
    }
}
