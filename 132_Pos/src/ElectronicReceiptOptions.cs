/*
 * Keeps the electronic receipt settings: an on/off flag, a message, an email template id, a sender
 * address and a web content id. The binary form carries only the first three, in a fixed order
 * that Read and Write must share. XML reading also accepts the sender address and the content id.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ElectronicReceiptOptions : ISerialize, IXmlSerialize
    {
        public bool Enabled { get; set; }

        [SerializeNull]
        public string Message { get; set; }
        
        [XmlSerializeDefault("0")]
        public int EmailTemplateId { get; set; }

        [SerializeNull]
        [SerializeIgnore]
        public string FromEmailAddress { get; set; }

        [XmlSerializeDefault("Guid.Empty")]
        [SerializeIgnore]
        public Guid HtmlWebContentId { get; set; }

        public ElectronicReceiptOptions()
        {
            Enabled = false;
            // New instances start disabled with a preset thank-you message, and the XML reader is
            // handed this as the current Message value.
            Message = "Thank you for your business.";
        }
        
        void ISerialize.Read(IReader reader)
        {
            Enabled = reader.ReadBoolean();
            Message = reader.ReadStringNull();
            EmailTemplateId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(Enabled);
            writer.WriteStringNull(Message);
            writer.WriteInt32(EmailTemplateId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Enabled = reader.ReadBoolean("Enabled", Enabled);
            Message = reader.ReadString("Message", Message);
            // Unlike the neighbouring reads, the template id and the content id get fixed values
            // (0 and Guid.Empty) as the second argument instead of the properties' current values.
            EmailTemplateId = reader.ReadInt32("EmailTemplateId", 0);
            FromEmailAddress = reader.ReadString("FromEmailAddress", FromEmailAddress);
            HtmlWebContentId = reader.ReadGuid("HtmlWebContentId", Guid.Empty);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("Enabled", Enabled);
            writer.WriteString("Message", Message);
            writer.WriteInt32("EmailTemplateId", EmailTemplateId, 0);
        }
    }
}
