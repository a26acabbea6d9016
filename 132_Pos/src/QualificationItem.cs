/*
 * Represents an item that takes part in a qualification, keyed by Id, with a list type that
 * serializes many of them. The item writes Id then ItemId in both binary and XML, and Clone hands
 * the instance to BinarySerializer for a copy. The list writes a count followed by each item and
 * reads them back in that same order. In XML it writes repeated QualificationItem elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class QualificationItem : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties

        public int Id { get; set; }
        public int ItemId { get; set; }

        #endregion

        #region Functions

        public QualificationItem Clone()
        {
            return BinarySerializer.Clone(this);
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Positional read: Id then ItemId, matching Write.
            Id = reader.ReadInt32();
            ItemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(ItemId);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            ItemId = reader.ReadInt32("ItemId", ItemId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ItemId", ItemId);
        }

        #endregion

        #endregion
    }

    [Serializable]
    public class QualificationItems : List<QualificationItem>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set from the written count before the loop so the list does not regrow
            // as items are added. A count of zero leaves it empty.
            this.Capacity = count;
            for(int index = 0; index < count; index++)
            {
                this.Add(reader.ReadObject<QualificationItem>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach(ISerialize serialize in this)
            {
                writer.WriteObject(serialize);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The element name here must match the one Write uses, or no items are found on read.
            reader.ReadObjectListItems("QualificationItem", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("QualificationItem", this);
        }

        #endregion
    }
}
