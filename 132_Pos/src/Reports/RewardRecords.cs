/*
 * A list of RewardRecord that writes an Int32 count and then every record as an object. Read
 * appends as many records as the count says.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class RewardRecords : List<RewardRecord>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // A negative count, or one below the number of records already held, makes List throw
            // here.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                RewardRecord activityRecord = reader.ReadObject<RewardRecord>();
                Add(activityRecord);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (RewardRecord activityRecord in this)
            {
                writer.WriteObject(activityRecord);
            }
        }

        #endregion Serialization
    }
}
