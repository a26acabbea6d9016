/*
 * Holds a list of thresholds, finds one by exact name, and reads and writes the list as a count
 * followed by each threshold.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyMetricThresholds : List<DailyMetricThreshold>, ISerialize
    {
        public DailyMetricThreshold GetByName(string name)
        {
            foreach (var threshold in this)
            {
                if (threshold.Name == name)
                {
                    return threshold;
                }
            }
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var capactiy = reader.ReadInt32();
            // A negative count is rejected as corrupt data; a count of zero reads nothing, and the
            // items that are read are appended after any already in the list.
            if (capactiy < 0)
            {
                throw new InvalidDataException("Invalid threshold count.");
            }
            for (var itemIdx = 0; itemIdx < capactiy; itemIdx++)
            {
                var threshold = reader.ReadObject<DailyMetricThreshold>();
                Add(threshold);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so that Read knows how many objects follow.
            writer.WriteInt32(Count);
            foreach (var threshold in this)
            {
                writer.WriteObject(threshold);
            }
        }
    }
}
