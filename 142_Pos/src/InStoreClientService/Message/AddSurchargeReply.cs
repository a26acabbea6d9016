/*
 * Reply carrying the id of the surcharge just added to an order, sent as a single Int32.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AddSurchargeReply : ISerialize
    {
        private int _orderSurchargeId;

        public int OrderSurchargeId
        {
            get { return _orderSurchargeId; }
        }

        public AddSurchargeReply()
        {
        }

        [JsonConstructor]
        public AddSurchargeReply(int orderSurchargeId)
        {
            _orderSurchargeId = orderSurchargeId;
        }

        /// <summary>
        /// The explicit ISerialize members forward to these protected virtual methods, so a
        /// subclass can override them and add fields. Calling the base method first keeps the
        /// surcharge id at the front of the stream.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            _orderSurchargeId = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(_orderSurchargeId);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
