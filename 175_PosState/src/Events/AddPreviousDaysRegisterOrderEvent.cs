/*
 * An order event carrying a register order persisted from a previous day, together with its party.
 * Both formats hold the persisted order, the order id and the party in that order, after the base
 * event fields. The XML path places these in private ReadXml and WriteXml helpers, which run after
 * the base call.
 */
namespace Pos.State.Events
{
    using Syrator;
    using Syrator.Foundation;

    public class AddPreviousDaysRegisterOrderEvent : EventBase, IOrderEvent
    {
        public AddPreviousDaysRegisterOrderEvent()
            : base(Event.AddPreviousDaysRegisterOrders, true)
        {
            // The default constructor gives an empty persisted order and leaves OrderId at zero
            // and Party null until a Read.
            this.PersistedRegisterOrder = new Ordering.PersistedRegisterOrder();
        }

        /// <summary>
        /// OrderId is taken from persistedRegisterOrder.PersistedOrder.Id, so both must be non-null
        /// or this throws NullReferenceException. A null party is replaced with a new Party.
        /// </summary>
        public AddPreviousDaysRegisterOrderEvent(Ordering.PersistedRegisterOrder persistedRegisterOrder, Party party)
            : base(Event.AddPreviousDaysRegisterOrders, true)
        {
            this.PersistedRegisterOrder = persistedRegisterOrder;
            this.OrderId = persistedRegisterOrder.PersistedOrder.Id;
            this.Party = party ?? new Party();
        }

        public Ordering.PersistedRegisterOrder PersistedRegisterOrder { get; private set; }

        public long OrderId { get; private set; }

        public Party Party { get; private set; }

        private void ReadXml(IXmlReader reader)
        {
            this.PersistedRegisterOrder = reader.ReadObject<Ordering.PersistedRegisterOrder>("PersistedRegisterOrder", this.PersistedRegisterOrder);
            this.OrderId = reader.ReadInt64("OrderId", this.OrderId);
            this.Party = reader.ReadObject<Party>("Party", this.Party);
        }

        private void WriteXml(IXmlWriter writer)
        {
            writer.WriteObject("PersistedRegisterOrder", this.PersistedRegisterOrder);
            writer.WriteInt64("OrderId", this.OrderId);
            writer.WriteObject("Party", this.Party);
        }

        /// <summary>
        /// These fields follow the base ones, in the same order Write uses.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.PersistedRegisterOrder = reader.ReadObject<Ordering.PersistedRegisterOrder>();
            this.OrderId = reader.ReadInt64();
            this.Party = reader.ReadObject<Party>();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.PersistedRegisterOrder);
            writer.WriteInt64(this.OrderId);
            writer.WriteObject(this.Party);
        }
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            this.ReadXml(reader);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            this.WriteXml(writer);
        }
    }
}
