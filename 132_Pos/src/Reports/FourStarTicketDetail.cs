/*
 * Defines a named row with two counts and an int-keyed dictionary of such rows, each serializable
 * through IReader/IWriter. The dictionary writes its entry count, then each key followed by its
 * row.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class FourStarTicketDetail : ISerialize
    {
        public string Name { get; set; }

        public int OrderCount { get; set; }

        public int FourStarTicketCount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            OrderCount = reader.ReadInt32();
            FourStarTicketCount = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(OrderCount);
            writer.WriteInt32(FourStarTicketCount);
        }
    }

    [XmlSerializeIgnore]
    public sealed class FourStarTicketDetails : Dictionary<int, FourStarTicketDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Entries are added one by one with no pre-sizing; a repeated key in the stream makes
            // Add throw ArgumentException.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                int key = reader.ReadInt32();
                var value = reader.ReadObject<FourStarTicketDetail>();
                base.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            // Enumeration order of a Dictionary is not guaranteed, so entry order in the stream
            // can vary; Read does not depend on it.
            foreach (KeyValuePair<int, FourStarTicketDetail> item in this)
            {
                int key = item.Key;
                writer.WriteInt32(key);
                FourStarTicketDetail value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
