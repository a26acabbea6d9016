/*
 * Extension methods that serialize an int list as a count followed by each value, plus nullable
 * variants that write a boolean presence flag first, so a null list reads back as null rather than
 * as an empty list.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.InStoreClientService
{
    public static class ISerializeExtensions
    {
        public static List<int> ReadInt32List(this IReader reader)
        {
            int count = reader.ReadInt32();
            // A negative count can only come from corrupt or misaligned input, so it is rejected
            // before any reading loop runs.
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            var list = new List<int>();
            for (int i = 0; i < count; i++)
            {
                var value = reader.ReadInt32();
                list.Add(value);
            }
            return list;
        }

        public static List<int> ReadInt32ListNull(this IReader reader)
        {
            if (reader.ReadBoolean())
            {
                return ReadInt32List(reader);
            }
            return null;
        }

        public static void WriteInt32List(this IWriter writer, List<int> list)
        {
            writer.WriteInt32(list.Count);
            foreach (int value in list)
            {
                writer.WriteInt32(value);
            }
        }

        public static void WriteInt32ListNull(this IWriter writer, List<int> list)
        {
            // The flag is written even for null, so ReadInt32ListNull always finds a boolean
            // first; for example, null writes only false, while an empty list writes true then 0.
            writer.WriteBoolean(list != null);
            if (list == null)
            {
                return;
            }
            writer.WriteInt32List(list);
        }
    }
}
