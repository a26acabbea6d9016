/*
 * Describes an order being added to a party: its ids, number, destination, lane, section, till and
 * training flag. Every property has a private setter, so values come only from the JSON
 * constructor or from Read. Write and Read handle the fields in one fixed order, which is
 * alphabetical by property name rather than the order of the constructor's parameters.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Creates the request to add an order to a party in the other terminals.
    /// </summary>
    [XmlSerializeIgnore]
    public class AddOrderRequest : RequestBase
    {
        public int DestinationId { get; private set; }

        public int LaneId { get; private set; }

        public Guid OrderGuid { get; private set; }

        public long OrderId { get; private set; }

        public int OrderNumber { get; private set; }

        public long PartyId { get; private set; }

        public int SectionId { get; private set; }

        public int TillNumber { get; private set; }

        public bool TrainingOrder { get; private set; }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public AddOrderRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public AddOrderRequest(long partyId, long orderId, Guid orderGuid, int orderNumber, int destinationId, int laneId, [JsonProperty("TrainingOrder")] bool isTrainingOrder, int sectionId, int tillNumber)
        {
            // Parameters arrive in a different order from the serialized layout; partyId is first
            // here but PartyId is sixth on the wire. Because assignments are made by name, the
            // mismatch has no effect on the values stored.
            DestinationId = destinationId;
            LaneId = laneId;
            OrderGuid = orderGuid;
            OrderId = orderId;
            OrderNumber = orderNumber;
            PartyId = partyId;
            SectionId = sectionId;
            TillNumber = tillNumber;
            // The isTrainingOrder parameter is stored as TrainingOrder; JSON input uses the
            // property name.
            TrainingOrder = isTrainingOrder;
        }

        /// <summary>
        /// Each read width must match its write: Int32 for destination, lane, number, section and
        /// till, Int64 for OrderId and PartyId, and a Guid for OrderGuid.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            DestinationId = reader.ReadInt32();
            LaneId = reader.ReadInt32();
            OrderGuid = reader.ReadGuid();
            OrderId = reader.ReadInt64();
            OrderNumber = reader.ReadInt32();
            PartyId = reader.ReadInt64();
            SectionId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            TrainingOrder = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(DestinationId);
            writer.WriteInt32(LaneId);
            writer.WriteGuid(OrderGuid);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderNumber);
            writer.WriteInt64(PartyId);
            writer.WriteInt32(SectionId);
            writer.WriteInt32(TillNumber);
            writer.WriteBoolean(TrainingOrder);
        }
    }
}
