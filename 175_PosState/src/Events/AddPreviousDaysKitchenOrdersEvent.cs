/*
 * An event carrying kitchen orders persisted from previous days. Each Read and Write handles the
 * base event fields first and the order collection after them; XML stores that collection as
 * repeated PersistedKitchenOrder items.
 */
namespace Pos.State.Events
{
    using Syrator.Foundation;
    using Pos.State.Kitchen;

    public class AddPreviousDaysKitchenOrdersEvent : EventBase
    {
        /// <summary>
        /// Starts with an empty collection so the XML Read has a list to fill.
        /// </summary>
        public AddPreviousDaysKitchenOrdersEvent()
            : base(Event.AddPreviousDaysKitchenOrders, true)
        {
            this.PersistedKitchenOrders = new PersistedKitchenOrders();
        }

        /// <summary>
        /// The collection passed in is stored as given, so a null argument leaves the property
        /// null.
        /// </summary>
        public AddPreviousDaysKitchenOrdersEvent(PersistedKitchenOrders persistedKitchenOrders)
            : base(Event.AddPreviousDaysKitchenOrders, true)
        {
            this.PersistedKitchenOrders = persistedKitchenOrders;
        }

        public PersistedKitchenOrders PersistedKitchenOrders { get; private set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.PersistedKitchenOrders = reader.ReadObject<PersistedKitchenOrders>();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            reader.ReadObjectListItems("PersistedKitchenOrder", this.PersistedKitchenOrders);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectList(this.PersistedKitchenOrders);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectListItems("PersistedKitchenOrder", this.PersistedKitchenOrders);
        }
    }
}
