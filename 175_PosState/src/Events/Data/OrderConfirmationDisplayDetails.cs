/*
 * Holds, for each order confirmation display, its id and the register ids listed as claimable for
 * it, plus a list type that carries several of these details. Both types round-trip through a
 * binary reader/writer and an XML reader/writer. The list writes its count and then passes each
 * entry to the reader or writer as an object, so each detail's own ISerialize methods run inside
 * the list's. In each format, Read must take fields in the same order that Write emits them.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.State.Events.Data
{
    public class OrderConfirmationDisplayDetail : ISerialize, IXmlSerialize
    {
        public int OcdId { get; set; }

        /// <summary>
        /// Returns the live list rather than a copy, so callers can add ids directly. A later Read
        /// replaces the list, so a reference taken earlier still points at the old one.
        /// </summary>
        public List<int> ClaimableRegisterIds
        {
            get { return _claimableRegisterIds; }
        }

        private List<int> _claimableRegisterIds = new List<int>();

        public OrderConfirmationDisplayDetail() { }

        #region ISerialize

        void ISerialize.Read(IReader reader)
        {
            OcdId = reader.ReadInt32();
            var claimableCount = reader.ReadInt32();
            _claimableRegisterIds = new List<int>(claimableCount);
            for(var i = 0; i < claimableCount; i++)
            {
                var claimableOcdId = reader.ReadInt32();
                _claimableRegisterIds.Add(claimableOcdId);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The binary layout is OcdId, the count, then each id. For example, OcdId 5 with ids
            // [3, 7] is written as the four Int32 values 5, 2, 3, 7.
            writer.WriteInt32(OcdId);
            writer.WriteInt32(_claimableRegisterIds.Count);
            foreach(var claimableOcdId in _claimableRegisterIds)
            {
                writer.WriteInt32(claimableOcdId);
            }
        }
        #endregion
        #region IXmlSerialize

        void IXmlSerialize.Read(IXmlReader reader)
        {
            OcdId = reader.ReadInt32("OcdId", OcdId);
            _claimableRegisterIds = reader.ReadInt32List("claimableRegisterIds", "claimableRegisterId", _claimableRegisterIds);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("OcdId", OcdId);
            writer.WriteInt32List("claimableRegisterIds", "claimableRegisterId", _claimableRegisterIds);
        }
        #endregion
    }

    public class OrderConfirmationDisplayDetails : List<OrderConfirmationDisplayDetail>, ISerialize, IXmlSerialize
    {
        public OrderConfirmationDisplayDetails() { }

        #region ISerialize

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set from the stored count before any entries are added. Read appends to
            // whatever entries the list already holds rather than clearing them.
            Capacity = count;

            for(var i = 0; i < count; i++)
            {
                var displayDetails = reader.ReadObject<OrderConfirmationDisplayDetail>();
                Add(displayDetails);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach(var displayDetail in this)
            {
                writer.WriteObject(displayDetail);
            }
        }
        #endregion
        #region IXmlSerialize

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderConfirmationDisplayDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderConfirmationDisplayDetail", this);
        }
        #endregion
    }
}
