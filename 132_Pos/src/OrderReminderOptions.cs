/*
 * Holds order-reminder settings and serializes them in binary and XML. SendText and SendEmail are
 * not stored themselves; they read and set bits of Type, so both flags are carried inside Type.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class OrderReminderOptions : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Both setters start from Type's zero value, so a new object has both the Text and Email
		/// bits set.
		/// </summary>
		public OrderReminderOptions()
		{
			SendText = true;
			SendEmail = true;
		}

		[SerializeNull]
		public string Message { get; set; }

		[XmlSerializeDefault("0")]
		public int EmailTemplateId { get; set; }

		[XmlSerializeDefault("0")]
		public short MinutesBeforePickup { get; set; }

		public OrderReminderType Type { get; set; }

		public bool SendText
		{
			get { return (this.Type & OrderReminderType.Text) == OrderReminderType.Text; }
			set
			{
				// Changes Type only when the requested state differs. For example, with Type =
				// Text|Email, setting SendText to false clears Text and leaves Email.
				if (this.SendText != value)
				{
					if (value)
						this.Type |= OrderReminderType.Text;
					else
						this.Type &= ~OrderReminderType.Text;
				}
			}
		}

		public bool SendEmail
		{
			get { return (this.Type & OrderReminderType.Email) == OrderReminderType.Email; }
			set
			{
				if (this.SendEmail != value)
				{
					if (value)
						this.Type |= OrderReminderType.Email;
					else
						this.Type &= ~OrderReminderType.Email;
				}
			}
		}

		/// <summary>
		/// This property and HtmlWebContentId are skipped by the binary Read and Write. The XML
		/// read fills them from elements of the same names.
		/// </summary>
		[SerializeNull, SerializeIgnore]
		public string FromEmailAddress { get; set; }

		[XmlSerializeDefault("Guid.Empty"), SerializeIgnore]
		public Guid HtmlWebContentId { get; set; }

		void ISerialize.Read(IReader reader)
		{
			this.Message = reader.ReadStringNull();
			this.EmailTemplateId = reader.ReadInt32();
			this.MinutesBeforePickup = reader.ReadInt16();
			// Type is carried as one signed byte, so its flag values must fit in the sbyte range
			// to round-trip.
			this.Type = (OrderReminderType)reader.ReadSByte();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(this.Message);
			writer.WriteInt32(this.EmailTemplateId);
			writer.WriteInt16(this.MinutesBeforePickup);
			writer.WriteSByte((sbyte)this.Type);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.Message = reader.ReadString("Message", this.Message);
			this.EmailTemplateId = reader.ReadInt32("EmailTemplateId", 0);
			this.MinutesBeforePickup = reader.ReadInt16("MinutesBeforePickup", 0);
			this.Type = reader.ReadEnum("Type", this.Type);
			this.FromEmailAddress = reader.ReadString("FromEmailAddress", this.FromEmailAddress);
			this.HtmlWebContentId = reader.ReadGuid("HtmlWebContentId", Guid.Empty);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString("Message", this.Message);
			writer.WriteInt32("EmailTemplateId", this.EmailTemplateId, 0);
			writer.WriteInt16("MinutesBeforePickup", this.MinutesBeforePickup, 0);
			writer.WriteEnum("Type", this.Type);
		}
	}
}
