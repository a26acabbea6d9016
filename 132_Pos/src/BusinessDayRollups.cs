/*
 * A list of BusinessDayRollup records stored in binary as an Int32 count followed by each record
 * written as an object.
 */
using System;
using System.Collections.Generic;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [XmlSerializeIgnore]
    public sealed class BusinessDayRollups : List<BusinessDayRollup>, ISerialize {
        #region Implementation of ISerialize

        void ISerialize.Read(IReader reader) {
            var count = reader.ReadInt32();
            // Presizes the list for the stored count; Read appends with Add and never clears, so
            // it expects to start from an empty list.
            Capacity = count;
            for(var i = 0; i < count; i++) {
                var businessDayRollup = reader.ReadObject<BusinessDayRollup>();
                Add(businessDayRollup);
            }
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach(var businessDayRollup in this) {
                writer.WriteObject(businessDayRollup);
            }
        }
        #endregion
    }
}
