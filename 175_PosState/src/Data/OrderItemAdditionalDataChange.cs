/*
 * Carries a replacement set of name/value pairs for one order item, named by its id, and moves it
 * through binary and XML forms. The binary Read and Write must keep the same field order,
 * AdditionalData before OrderItemId, because the binary stream holds no field names.
 */
namespace Pos.State.Data
{
    using Syrator;
    using Syrator.Foundation;

    public class OrderItemAdditionalDataChange : ISerialize, IXmlSerialize
    {
        public OrderItemAdditionalDataChange()
        {
        }

        /// <summary>
        /// A null additionalData leaves AdditionalData null. Otherwise a new NameValuePairs is
        /// built from it, and the caller's instance is not stored.
        /// </summary>
        public OrderItemAdditionalDataChange(int orderItemId, NameValuePairs additionalData)
        {
            this.OrderItemId = orderItemId;

            if (additionalData != null)
            {
                this.AdditionalData = new NameValuePairs(additionalData);
            }
        }

        [SerializeNative]
        [XmlSerializeNative]
        public NameValuePairs AdditionalData { get; set; }

        public int OrderItemId { get; set; }

        /// <summary>
        /// Produces the copy through the library's binary serializer instead of copying fields by
        /// hand.
        /// </summary>
        public OrderItemAdditionalDataChange Clone()
        {
            return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
        }

        void ISerialize.Read(IReader reader)
        {
            this.AdditionalData = SerializeHelper.ReadNameValuePairs(reader);
            this.OrderItemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            SerializeHelper.WriteNameValuePairs(writer, this.AdditionalData);
            writer.WriteInt32(this.OrderItemId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.AdditionalData = reader.ReadNameValuePairs("AdditionalData", this.AdditionalData);
            this.OrderItemId = reader.ReadInt32("OrderItemId", this.OrderItemId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteNameValuePairs("AdditionalData", this.AdditionalData);
            writer.WriteInt32("OrderItemId", this.OrderItemId);
        }
    }
}
