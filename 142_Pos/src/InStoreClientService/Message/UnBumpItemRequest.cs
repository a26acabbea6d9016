/*
 * Carries one kitchen queue id over the binary message stream and over JSON. Write appends it
 * after the base fields, and Read takes it back in the same order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Brings back the last item bumped from a kitchen queue.
    /// </summary>
    [XmlSerializeIgnore]
    public class UnBumpItemRequest : RequestBase
    {
        public int KitchenQueueId { get; private set; }

        public UnBumpItemRequest()
        {
        }

        [JsonConstructor]
        public UnBumpItemRequest(int kitchenQueueId)
        {
            KitchenQueueId = kitchenQueueId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read must take a 32-bit int here, because Write puts exactly that after the base
            // fields.
            KitchenQueueId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenQueueId);
        }
    }
}
