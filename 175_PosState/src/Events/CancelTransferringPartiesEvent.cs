/*
 * Carries a list of party ids and serializes it in binary and XML form, with each override calling
 * the base first so the base event's fields always precede the ids.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.State.Events
{
    public class CancelTransferringPartiesEvent : EventBase
    {
        public List<long> PartyIds { get; private set; }

        /// <summary>
        /// Leaves PartyIds unset; the Read overrides fill it when the event is deserialized.
        /// </summary>
        public CancelTransferringPartiesEvent()
            : base(Event.CancelTransferringParties, true)
        {
        }

        public CancelTransferringPartiesEvent(List<long> partyIds)
            : this()
        {
            PartyIds = partyIds;
        }

        #region Serialize / De-serialize

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary layout is an Int32 count followed by that many Int64 ids, so ids [5, 9]
            // read as 2, 5, 9.
            int count = reader.ReadInt32();
            PartyIds = new List<long>();
            for (int i = 0; i < count; i++)
            {
                long partyId = reader.ReadInt64();
                PartyIds.Add(partyId);
            }
        }

        protected override void Read(IXmlReader xmlReader)
        {
            base.Read(xmlReader);

            PartyIds = xmlReader.ReadInt64List("PartyIds", "PartyId", PartyIds);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Writes the count before the ids, in the order Read expects.
            writer.WriteInt32(PartyIds.Count);
            foreach (long partyId in PartyIds)
            {
                writer.WriteInt64(partyId);
            }
        }

        protected override void Write(IXmlWriter xmlWriter)
        {
            base.Write(xmlWriter);

            // In XML each id becomes a PartyId element inside a PartyIds element.
            xmlWriter.WriteInt64List("PartyIds", "PartyId", PartyIds);
        }

        #endregion
    }
}
