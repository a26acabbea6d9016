/*
 * Carries an int award id, a location Guid, an OrderLoyaltyActivity object and an int employee id.
 * Write emits them after the base request fields and Read restores them in the same order; the
 * JsonConstructor sets all four for the JSON form.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Loyalty;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Redeems a customer's loyalty award at a location, for the employee who redeems it.
    /// </summary>
    [XmlSerializeIgnore]
    public class RedeemLoyaltyAwardRequest : RequestBase
    {
        public int AwardId { get; private set; }

        public Guid RedemptionLocationId { get; private set; }

        public OrderLoyaltyActivity OrderLoyaltyActivity { get; private set; }

        public int RedemptionEmployeeId { get; private set; }

        public RedeemLoyaltyAwardRequest()
        {
        }

        [JsonConstructor]
        public RedeemLoyaltyAwardRequest(int awardId, Guid redemptionLocationId, OrderLoyaltyActivity orderLoyaltyActivity, int redemptionEmployeeId)
        {
            AwardId = awardId;
            RedemptionLocationId = redemptionLocationId;
            OrderLoyaltyActivity = orderLoyaltyActivity;
            RedemptionEmployeeId = redemptionEmployeeId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AwardId = reader.ReadInt32();
            RedemptionLocationId = reader.ReadGuid();
            // The activity object sits between the location Guid and the employee id and uses the
            // Null object pair on both sides. Moving it on one side only would make
            // RedemptionEmployeeId read from the object's bytes.
            OrderLoyaltyActivity = reader.ReadObjectNull<OrderLoyaltyActivity>();
            RedemptionEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(AwardId);
            writer.WriteGuid(RedemptionLocationId);
            writer.WriteObjectNull(OrderLoyaltyActivity);
            writer.WriteInt32(RedemptionEmployeeId);
        }
    }
}
