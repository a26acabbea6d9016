/*
 * A synchronization group pairs a synchronization type with a list of items. SynchronizationGroups
 * is a serializable list of such groups, written as a count followed by each group.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Synchronization
{
    public class SynchronizationGroup : ISerialize
    {
        #region Properties

        public SynchronizationItems Items { get; set; }

        public SynchronizationType Type { get; set; }

        #endregion

        public SynchronizationGroup()
        {
        }

        public SynchronizationGroup(SynchronizationType type, SynchronizationItems items)
        {
            this.Type = type;
            this.Items = items;
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Items are read before the type, the reverse of the constructor's parameter order but
            // matching Write. The type travels as a 32-bit integer cast back to the enum, so its
            // numeric values must stay stable.
            this.Items = reader.ReadObject<SynchronizationItems>();
            Type = (SynchronizationType)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(this.Items);
            writer.WriteInt32((int)this.Type);
        }

        #endregion
    }

    public class SynchronizationGroups : List<SynchronizationGroup>, ISerialize
    {
        #region ISerialize IMPLEMENTATION

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list to the count that was read; a negative count makes the Capacity
            // setter throw.
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<SynchronizationGroup>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        #endregion
    }
}
