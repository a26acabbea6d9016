/*
 * A list of ActivityRecord that writes an Int32 count and then each record as an object, in list
 * order. Read takes the count back and appends that many records.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ActivityRecords : List<ActivityRecord>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list to the stored count. A negative count makes List throw, and so
            // does a count below the number of items already held.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                ActivityRecord activityRecord = reader.ReadObject<ActivityRecord>();
                Add(activityRecord);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ActivityRecord activityRecord in this)
            {
                writer.WriteObject(activityRecord);
            }
        }

        #endregion Serialization
    }
}
