/*
 * A list of EmployeeSummaryByJobWithSalaryItem rows that writes an Int32 count and then each row
 * as an object, in list order. Read reads the count and appends that many rows.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class EmployeeSummaryByJobWithSalaryItems : List<EmployeeSummaryByJobWithSalaryItem>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Sets the capacity to the stored count. A negative count, or one below the number of
            // rows already held, makes List throw.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                EmployeeSummaryByJobWithSalaryItem employeeSummaryByJobWithSalaryItem = reader.ReadObject<EmployeeSummaryByJobWithSalaryItem>();
                Add(employeeSummaryByJobWithSalaryItem);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (EmployeeSummaryByJobWithSalaryItem employeeSummaryByJobWithSalaryItem in this)
            {
                writer.WriteObject(employeeSummaryByJobWithSalaryItem);
            }
        }

        #endregion
    }
}
