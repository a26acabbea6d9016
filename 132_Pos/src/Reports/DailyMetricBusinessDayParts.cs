/*
 * Holds a list of business day parts, finds one by exact name, and stores the list as a count
 * followed by each part, which Read expects in the same order that Write produces.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyMetricBusinessDayParts : List<DailyMetricBusinessDayPart>, ISerialize
    {
        /// <summary>
        /// Scans in list order and returns the first part whose Name equals name by case-sensitive
        /// ordinal comparison, or null when none matches.
        /// </summary>
        public DailyMetricBusinessDayPart GetByName(string name)
        {
            foreach (var businessDayPart in this)
            {
                if (businessDayPart.Name == name)
                {
                    return businessDayPart;
                }
            }
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var capactiy = reader.ReadInt32();
            if (capactiy < 0)
            {
                throw new InvalidDataException("Invalid business day part count.");
            }
            for (var itemIdx = 0; itemIdx < capactiy; itemIdx++)
            {
                var businessDayPart = reader.ReadObject<DailyMetricBusinessDayPart>();
                Add(businessDayPart);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var businessDayPart in this)
            {
                writer.WriteObject(businessDayPart);
            }
        }
    }
}
