/*
 * Report data that holds an EmployeeSummaryByJobWithSalaryItems list. The list is serialized after
 * the ReportData fields because both overrides call the base first.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class EmployeeSummaryByJobWithSalaryData : ReportData
    {
        #region Properties

        public EmployeeSummaryByJobWithSalaryItems Items { get; set; }

        #endregion

        #region Initialization

        public EmployeeSummaryByJobWithSalaryData()
        {
            Items = new EmployeeSummaryByJobWithSalaryItems();
        }

        /// <summary>
        /// Keeps the caller's list rather than a copy, so rows added to it later show up here.
        /// </summary>
        public EmployeeSummaryByJobWithSalaryData(EmployeeSummaryByJobWithSalaryItems items)
        {
            Items = items;
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read after base.Read, in the same position where Write puts it.
            Items = reader.ReadObject<EmployeeSummaryByJobWithSalaryItems>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Items);
        }

        #endregion
    }
}
