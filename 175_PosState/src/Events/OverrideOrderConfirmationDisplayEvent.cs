/*
 * Carries two replacement sets for order confirmation displays: the terminal models that can claim
 * them and the terminal models that have claimed them. The base is built with
 * Event.OrderConfirmationDisplayOverriden and a true flag. There is only the parameterless
 * constructor; it fills both properties with new empty instances, and callers set them through the
 * public setters. Binary Read builds the concrete types, and the XML Read passes a new instance
 * rather than the current value.
 */
using System.Xml.Serialization;
using Syrator.Foundation;
using Pos.State;

namespace Pos.State.Events
{
    public class OverrideOrderConfirmationDisplayEvent : EventBase
    {
        /// Overrides the associated OrderConfirmationDisplay eligibility.
        public IOrderConfirmationDisplaysClaimableTerminalModels OrderConfirmationDisplaysClaimableTerminalModels { get; set; }

        /// Overrides the associated OrderConfirmationDisplay claims.
        public IOrderConfirmationDisplaysClaimedTerminalModels OrderConfirmationDisplaysClaimedTerminalModels { get; set; }

        public OverrideOrderConfirmationDisplayEvent() 
            : base(Event.OrderConfirmationDisplayOverriden, true)
        {
            // Starting with empty instances means Write never starts from a null payload unless a
            // caller sets one.
            OrderConfirmationDisplaysClaimableTerminalModels = new OrderConfirmationDisplaysClaimableTerminalModels();
            OrderConfirmationDisplaysClaimedTerminalModels = new OrderConfirmationDisplaysClaimedTerminalModels();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The properties are interfaces, but the reader is given the concrete types, so a
            // value set as some other implementation will not read back as the same type.
            OrderConfirmationDisplaysClaimableTerminalModels = reader.ReadObject<OrderConfirmationDisplaysClaimableTerminalModels>();
            OrderConfirmationDisplaysClaimedTerminalModels = reader.ReadObject<OrderConfirmationDisplaysClaimedTerminalModels>();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A new empty instance goes to the XML reader instead of the current property, unlike
            // the other events here.
            OrderConfirmationDisplaysClaimableTerminalModels = reader.ReadObject<OrderConfirmationDisplaysClaimableTerminalModels>(nameof(OrderConfirmationDisplaysClaimableTerminalModels), new OrderConfirmationDisplaysClaimableTerminalModels());
            OrderConfirmationDisplaysClaimedTerminalModels = reader.ReadObject<OrderConfirmationDisplaysClaimedTerminalModels>(nameof(OrderConfirmationDisplaysClaimedTerminalModels), new OrderConfirmationDisplaysClaimedTerminalModels());
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(OrderConfirmationDisplaysClaimableTerminalModels);
            writer.WriteObject(OrderConfirmationDisplaysClaimedTerminalModels);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(nameof(OrderConfirmationDisplaysClaimableTerminalModels), OrderConfirmationDisplaysClaimableTerminalModels);
            writer.WriteObject(nameof(OrderConfirmationDisplaysClaimedTerminalModels), OrderConfirmationDisplaysClaimedTerminalModels);
        }
    }
}
