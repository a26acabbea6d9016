/*
 * Pairs an entry Id with an item group id and provides a list type for those entries; both
 * serialize in binary and XML. The list writes a count and then each entry, and each entry writes
 * Id and then ItemGroupId. Reading takes them back in that order, so the list and item methods
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class PrintContestItemGroups :List<PrintContestItemGroup>, ISerialize, IXmlSerialize
    {
        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Sizing Capacity from the count requires the list to be empty. A Capacity below
            // Count, or a negative count, makes List throw ArgumentOutOfRangeException.
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                PrintContestItemGroup item = reader.ReadObject<PrintContestItemGroup>();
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

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Read and write both use ItemGroup as the element name for each entry.
            reader.ReadObjectListItems("ItemGroup", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ItemGroup", this);
        }
        #endregion
    }

    [Serializable]
    public class PrintContestItemGroup : IUniqueKeyInt32, ISerialize, IXmlSerialize
    {
        public int Id { get; set; }
        public int ItemGroupId { get; set; }
        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            // Binary order is Id and then ItemGroupId, matching Write.
            this.Id = reader.ReadInt32();
            this.ItemGroupId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteInt32(this.ItemGroupId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // An absent XML element leaves the current value in place.
            this.Id = reader.ReadInt32("Id", this.Id);
            this.ItemGroupId = reader.ReadInt32("ItemGroupId", this.ItemGroupId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteInt32("ItemGroupId", this.ItemGroupId);
        }
        #endregion Interface Implementation
    }
}
