/*
 * Pairs an original order item id with a repeated order item id, both plain Int32 values. Its
 * properties have public setters, so callers can change them after construction as well as through
 * the constructor or a Read.
 */
namespace Pos.State.Data
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class RepeatComboItemDetail : ISerialize, IXmlSerialize
    {
        public RepeatComboItemDetail()
        {
        }

        public RepeatComboItemDetail(int originalOrderItemId, int repeatedOrderItemId)
        {
            this.OriginalOrderItemId = originalOrderItemId;
            this.RepeatedOrderItemId = repeatedOrderItemId;
        }

        public int OriginalOrderItemId { get; set; }

        public int RepeatedOrderItemId { get; set; }

        /// <summary>
        /// The binary layout is two Int32 values, original id first. For ids 5 and 9 the stream
        /// holds 5, then 9, and Read must take them in that order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.OriginalOrderItemId = reader.ReadInt32();
            this.RepeatedOrderItemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.OriginalOrderItemId);
            writer.WriteInt32(this.RepeatedOrderItemId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.OriginalOrderItemId = reader.ReadInt32("OriginalOrderItemId", this.OriginalOrderItemId);
            this.RepeatedOrderItemId = reader.ReadInt32("RepeatedOrderItemId", this.RepeatedOrderItemId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("OriginalOrderItemId", this.OriginalOrderItemId);
            writer.WriteInt32("RepeatedOrderItemId", this.RepeatedOrderItemId);
        }
    }
}
