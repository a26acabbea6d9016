/*
 * A sent-notification record (alert name, time, send count, description) and a list of such
 * records, both serialized through IReader/IWriter. Each record writes its four fields in a fixed
 * order. The list writes its count and then each record, and Read consumes the same sequence.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class NotificationDetail : ISerialize
    {
        public string AlertName { get; set; }
        public DateTime NotificationTime { get; set; }
        public int SendCount { get; set; }
        public string Description { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Both strings use plain ReadString, and the order must stay alert name, time, count,
            // description to match Write.
            AlertName = reader.ReadString();
            NotificationTime = reader.ReadDateTime();
            SendCount = reader.ReadInt32();
            Description = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(AlertName);
            writer.WriteDateTime(NotificationTime);
            writer.WriteInt32(SendCount);
            writer.WriteString(Description);
        }
    }

    [XmlSerializeIgnore]
    public class NotificationDetails : List<NotificationDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Pre-sizing to the count avoids regrowth while adding. Items are appended after any
            // already in the list.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<NotificationDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
