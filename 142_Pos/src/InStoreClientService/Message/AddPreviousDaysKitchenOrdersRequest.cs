/*
 * Carries a PersistedKitchenOrders payload as a request. Write sends the inherited RequestBase
 * fields first and then the payload object, and Read takes them back in the same order. The JSON
 * constructor fills the payload directly.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Persistence;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AddPreviousDaysKitchenOrdersRequest : RequestBase
    {
        public PersistedKitchenOrders PersistedKitchenOrders { get; set; }

        public AddPreviousDaysKitchenOrdersRequest()
        {
        }

        [JsonConstructor]
        public AddPreviousDaysKitchenOrdersRequest(PersistedKitchenOrders persistedKitchenOrders)
        {
            PersistedKitchenOrders = persistedKitchenOrders;
        }

        /// <summary>
        /// base.Read must run first because Write emits the base fields before the payload;
        /// swapping the order would misalign the stream.
        /// </summary>
        protected  override void Read  (IReader reader)
        {
            base.Read(reader);
            PersistedKitchenOrders = reader.ReadObject<PersistedKitchenOrders>();
        }

        protected override void Write (IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(PersistedKitchenOrders);
        }

    }
}
