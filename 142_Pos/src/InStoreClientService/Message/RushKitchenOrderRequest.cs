/*
 * Asks for a kitchen order to be moved to a new position. Both values are read-only after
 * construction or Read. Write sends the position before the order id, the reverse of the
 * constructor's parameter order, and Read follows the wire order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class RushKitchenOrderRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        private int _newPosition;
        private long _orderId;

        public int NewPosition
        {
            get { return _newPosition; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public RushKitchenOrderRequest()
        {
        }

        /// <summary>
        /// JSON parameters are matched by name, so their order here does not affect
        /// deserialization.
        /// </summary>
        [JsonConstructor]
        public RushKitchenOrderRequest(long orderId, int newPosition)
        {
            _newPosition = newPosition;
            _orderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _newPosition = reader.ReadInt32();
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_newPosition);
            writer.WriteInt64(_orderId);
        }
    }
}
