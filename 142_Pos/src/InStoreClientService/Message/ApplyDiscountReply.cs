/*
 * Reply carrying the id of the discount record created on an order, sent as a single Int32.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class ApplyDiscountReply : ISerialize
    {
        private int _orderDiscountId;

        public int OrderDiscountId
        {
            get { return _orderDiscountId; }
        }

        public ApplyDiscountReply()
        {
        }

        [JsonConstructor]
        public ApplyDiscountReply(int orderDiscountId)
        {
            _orderDiscountId = orderDiscountId;
        }

        /// <summary>
        /// The explicit ISerialize members forward to these protected virtual methods, so a
        /// subclass can override them to add fields. Calling the base method first keeps the
        /// discount id at the front.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            _orderDiscountId = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(_orderDiscountId);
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
