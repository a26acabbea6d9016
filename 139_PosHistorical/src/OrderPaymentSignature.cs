/*
 * Carries a captured signature's bytes and MIME type with the order, payment and payment detail
 * ids it belongs to, and serializes them in a fixed order.
 */
using Syrator.Foundation;

namespace Pos.Historical
{
    public class OrderPaymentSignature :
        ISerialize
    {
        public int Id { get; set; }

        public string MimeType { get; set; }

        public long OrderId { get; set; }

        public int OrderPaymentDetailId { get; set; }

        public int OrderPaymentId { get; set; }

        public byte[] Signature { get; set; }




        #region Serialization

        /// <summary>
        /// Reads MimeType and Signature first, then the ids, exactly as Write emits them. OrderId
        /// is a 64-bit value, so its reader and writer must stay ReadInt64 and WriteInt64.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            MimeType = reader.ReadString();
            Signature = reader.ReadByteArray();
            Id = reader.ReadInt32();
            OrderPaymentDetailId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            OrderPaymentId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(MimeType);
            writer.WriteByteArray(Signature);
            writer.WriteInt32(Id);
            writer.WriteInt32(OrderPaymentDetailId);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderPaymentId);
        }
        #endregion
    }
}
