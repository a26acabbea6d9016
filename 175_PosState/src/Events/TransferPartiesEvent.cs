/*
 * Records that parties were moved to another employee, carrying the party ids and the target
 * employee id through binary and XML serialization. Both properties have private setters, so only
 * the constructor or Read sets them.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.State.Events;

namespace Pos.State.Events
{
    public class TransferPartiesEvent : EventBase
    {
        public List<long> PartyIds { get; private set; }
        
        [field: XmlSerializeName("ToEmployeeId")]
        public int ToEmployeeId { get; private set; }

        public TransferPartiesEvent() : base(Event.PartiesTransferred, true)
        {

        }

        public TransferPartiesEvent(List<long> partyIds, int toEmployeeId) : this()
        {
            PartyIds = partyIds;
            ToEmployeeId = toEmployeeId;
        }

        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            // The binary layout is the count, each party id as an Int64, then the employee id. For
            // example, parties [10, 20] moved to employee 4 are written as 2, 10, 20, 4.
            var numberOfParties = reader.ReadInt32();
            PartyIds = new List<long>(numberOfParties);

            for (var i = 0; i < numberOfParties; i++)
            {
                var partyId = reader.ReadInt64();
                PartyIds.Add(partyId);
            }

            ToEmployeeId = reader.ReadInt32();
        }

        protected override void Read(Syrator.Foundation.IXmlReader xmlReader)
        {
            base.Read(xmlReader);
            PartyIds = xmlReader.ReadInt64List("PartyIds", "PartyId", PartyIds);
            ToEmployeeId = xmlReader.ReadInt32("ToEmployeeId", ToEmployeeId);
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            // PartyIds stays null after the parameterless constructor until Read or the other
            // constructor sets it. Write reads its Count, so PartyIds must be set before Write is
            // called.
            writer.WriteInt32(PartyIds.Count);
            foreach (var partyId in PartyIds)
            {
                writer.WriteInt64(partyId);
            }

            writer.WriteInt32(ToEmployeeId);
        }

        protected override void Write(Syrator.Foundation.IXmlWriter xmlWriter)
        {
            base.Write(xmlWriter);
            xmlWriter.WriteInt64List("PartyIds", "PartyId", PartyIds);
            xmlWriter.WriteInt32("ToEmployeeId", ToEmployeeId);
        }
    }
}
