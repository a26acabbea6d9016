/*
 * Holds order-confirmation settings: a message, three email template ids and a text flag. Binary
 * and XML read and write them in the same field order, the XML form as named elements.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
	[Serializable]
	public class OrderConfirmationOptions : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string Message { get; set; }

		/// <summary>
		/// Template ids default to 0, both in this attribute and in the XML calls.
		/// </summary>
		[XmlSerializeDefault("0")]
		public int EmailTemplateId { get; set; }

		[XmlSerializeDefault("0")]
		public int FutureDateEmailTemplateId { get; set; }

		[XmlSerializeDefault("0")]
		public int CancellationEmailTemplateId { get; set; }

		/// <summary>
		/// Has no XmlSerializeDefault attribute, and its XML write call passes no default value.
		/// </summary>
		public bool SendText { get; set; }

		void ISerialize.Read(IReader reader)
		{
			this.Message = reader.ReadStringNull();
			this.EmailTemplateId = reader.ReadInt32();
			this.FutureDateEmailTemplateId = reader.ReadInt32();
			this.CancellationEmailTemplateId = reader.ReadInt32();
			this.SendText = reader.ReadBoolean();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(this.Message);
			writer.WriteInt32(this.EmailTemplateId);
			writer.WriteInt32(this.FutureDateEmailTemplateId);
			writer.WriteInt32(this.CancellationEmailTemplateId);
			writer.WriteBoolean(this.SendText);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Message and SendText keep their current values when their elements are missing,
			// while the three template ids reset to 0.
			this.Message = reader.ReadString("Message", this.Message);
			this.EmailTemplateId = reader.ReadInt32("EmailTemplateId", 0);
			this.FutureDateEmailTemplateId = reader.ReadInt32("FutureDateEmailTemplateId", 0);
			this.CancellationEmailTemplateId = reader.ReadInt32("CancellationEmailTemplateId", 0);
			this.SendText = reader.ReadBoolean("SendText", this.SendText);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString("Message", this.Message);
			writer.WriteInt32("EmailTemplateId", this.EmailTemplateId, 0);
			writer.WriteInt32("FutureDateEmailTemplateId", this.FutureDateEmailTemplateId, 0);
			writer.WriteInt32("CancellationEmailTemplateId", this.CancellationEmailTemplateId, 0);
			writer.WriteBoolean("SendText", this.SendText);
		}
	}
}
