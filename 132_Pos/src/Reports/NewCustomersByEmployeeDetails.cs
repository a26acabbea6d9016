/*
 * Serializes a list of employee rows as an Int32 count followed by each row. Read sets Capacity to
 * that count and appends, so it expects an empty list and a count no smaller than zero.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class NewCustomersByEmployeeDetails : List<NewCustomersByEmployeeDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            Capacity = count;

            for (var index = 0; index < count; ++index)
            {
                var detail = reader.ReadObject<NewCustomersByEmployeeDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
