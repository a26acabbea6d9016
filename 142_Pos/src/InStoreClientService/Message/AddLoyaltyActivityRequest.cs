/*
 * Carries loyalty plan activities, an optional order loyalty activity, and email and approval
 * flags for one customer. Write emits the customer id, a count-prefixed activity list, the order
 * id, the nullable order activity and two flags, and Read mirrors that order exactly. Both
 * constructors ensure the activity list is not null, which Write relies on when it reads the
 * list's count.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Loyalty;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AddLoyaltyActivityRequest : RequestBase, IOriginatingTerminalConnectionRequiredSinglePassthrough
    {
        public Guid CustomerId { get; set; }
        public bool SendCustomerEmails { get; set; }
        public List<LoyaltyPlanActivity> LoyaltyPlanActivities { get; set; }
        public OrderLoyaltyActivity OrderLoyaltyActivity { get; set; }
        public long OrderId { get; set; }
        /// <summary>
        /// Neither constructor sets this flag. It starts false and changes only through its setter
        /// or through Read.
        /// </summary>
        public bool WasApprovedByMaster { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AddLoyaltyActivityRequest()
        {
            LoyaltyPlanActivities = new List<LoyaltyPlanActivity>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public AddLoyaltyActivityRequest(Guid customerId, List<LoyaltyPlanActivity> loyaltyPlanActivities,
            OrderLoyaltyActivity orderLoyaltyActivity, bool sendCustomerEmails)
        {
            CustomerId = customerId;
            // A null list from JSON becomes an empty one, so Write emits a count of 0 followed by
            // no entries.
            LoyaltyPlanActivities = loyaltyPlanActivities ?? new List<LoyaltyPlanActivity>();
            // The order id is taken from the activity object when present; the property is
            // serialised as nullable, so a null orderLoyaltyActivity leaves it at zero.
            OrderId = orderLoyaltyActivity != null ? orderLoyaltyActivity.OrderId : 0;
            OrderLoyaltyActivity = orderLoyaltyActivity;
            SendCustomerEmails = sendCustomerEmails;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CustomerId = reader.ReadGuid();
            var count = reader.ReadInt32();
            LoyaltyPlanActivities = new List<LoyaltyPlanActivity>(count);
            for (var i = 0; i < count; i++)
            {
                var loyaltyPlanActivity = reader.ReadObject<LoyaltyPlanActivity>();
                LoyaltyPlanActivities.Add(loyaltyPlanActivity);
            }
            // The order id is carried separately from the activity object, so after Read it keeps
            // the value that was sent even when the activity is null.
            OrderId = reader.ReadInt64();
            OrderLoyaltyActivity = reader.ReadObjectNull<OrderLoyaltyActivity>();
            SendCustomerEmails = reader.ReadBoolean();
            WasApprovedByMaster = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32(LoyaltyPlanActivities.Count);
            foreach (var loyaltyPlanActivity in LoyaltyPlanActivities)
            {
                writer.WriteObject(loyaltyPlanActivity);
            }
            writer.WriteInt64(OrderId);
            // This is the only field that uses the null-aware pair of calls, matching
            // ReadObjectNull in Read, because the activity is absent whenever the constructor
            // received none.
            writer.WriteObjectNull(OrderLoyaltyActivity);
            writer.WriteBoolean(SendCustomerEmails);
            writer.WriteBoolean(WasApprovedByMaster);
        }
    }
}
