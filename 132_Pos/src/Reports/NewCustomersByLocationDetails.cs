/*
 * Stores location rows and serializes them as a count followed by each row in list order. Read
 * presizes through Capacity and appends, so on a non-empty list it adds to the existing rows, or
 * throws if the count is smaller than them.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class NewCustomersByLocationDetails : List<NewCustomersByLocationDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            Capacity = count;

            for (var index = 0; index < count; ++index)
            {
                var detail = reader.ReadObject<NewCustomersByLocationDetail>();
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
