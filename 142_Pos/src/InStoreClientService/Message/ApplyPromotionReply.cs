/*
 * Reply carrying the id of the promotion record created on an order, sent as a single Int32.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class ApplyPromotionReply : ISerialize
    {
        private int _orderPromotionId;

        public int OrderPromotionId
        {
            get { return _orderPromotionId; }
        }

        public ApplyPromotionReply()
        {
        }

        [JsonConstructor]
        public ApplyPromotionReply(int orderPromotionId)
        {
            _orderPromotionId = orderPromotionId;
        }

        /// <summary>
        /// The explicit ISerialize members forward to these protected virtual methods, so a
        /// subclass can override them to add fields. Calling the base method first keeps the
        /// promotion id at the front.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            _orderPromotionId = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(_orderPromotionId);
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
