/*
 * Holds a kitchen order format: an Int32 Id, a timer length in seconds, an expiration mode, a
 * color and a flash flag. SecondsFormatted renders the timer as a clock string. The binary Read
 * and Write handle the five fields in the same fixed order, with the enum stored as one byte. The
 * XML pair uses named elements and falls back to the current value, except FlashTimer, which falls
 * back to false.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;


namespace Pos
{
	/// <summary>
	/// KitchenOrderFormats.
	/// </summary>
	[Serializable]
	public class KitchenOrderFormat : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		#region Properties:Public

		[XmlSerializeDefault("false")]
		public Boolean FlashTimer { get; set; }

		public Int32 Id { get; set; }

		public KitchenOrderExpirationMode OrderExpirationMode { get; set; }

		public Int16 Seconds { get; set; }

		/// <summary>
		/// Picks a layout by size. For example, 45 gives "0:45", 75 gives "1:15" and 3725 gives
		/// "1:02:05". Only 32767 (Int16.MaxValue) reaches "Extended". Negative values also take the
		/// first branch.
		/// </summary>
		public String SecondsFormatted
		{
			get
			{
				TimeSpan span = new TimeSpan(0, 0, Seconds);
				String returnString = "";
				if (Seconds < 60)   // 0 - 1:00
				{
					returnString = String.Format("0:{0:00}", span.Seconds);
				}
				else if (Seconds < 60 * 60)   // 1:00 - 1:00:00
				{
					returnString = String.Format("{0:#0}:{1:00}", span.Minutes, span.Seconds);
				}
				else if (Seconds < Int16.MaxValue)   // 1:00:00 - 9:06:07
				{
					returnString = String.Format("{0:#0}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
				}
				else
				{
					returnString = "Extended";
				}
				return returnString;
			}
		}

		public ColorInfo Color { get; set; }

		#endregion Properties:Public

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			this.FlashTimer = reader.ReadBoolean();
			this.Id = reader.ReadInt32();
			// The mode is cast from one byte here and to one byte in Write, so the two must stay
			// paired.
			this.OrderExpirationMode = (KitchenOrderExpirationMode)reader.ReadByte();
			this.Seconds = reader.ReadInt16();
			this.Color = reader.ReadObject<ColorInfo>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(this.FlashTimer);
			writer.WriteInt32(this.Id);
			writer.WriteByte((Byte)this.OrderExpirationMode);
			writer.WriteInt16(this.Seconds);
			writer.WriteObject(this.Color);
		}

		#endregion ISerialize Members

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader xmlReader)
		{
			this.FlashTimer = xmlReader.ReadBoolean("FlashTimer", false);
			this.Id = xmlReader.ReadInt32("Id", this.Id);
			this.OrderExpirationMode = xmlReader.ReadEnum<KitchenOrderExpirationMode>("OrderExpirationMode", this.OrderExpirationMode);
			this.Seconds = xmlReader.ReadInt16("Seconds", this.Seconds);
			this.Color = xmlReader.ReadObject<ColorInfo>("Color", this.Color);
		}

		void IXmlSerialize.Write(IXmlWriter xmlWriter)
		{
			xmlWriter.WriteBoolean("FlashTimer", this.FlashTimer, false);
			xmlWriter.WriteInt32("Id", this.Id);
			xmlWriter.WriteEnum("OrderExpirationMode", this.OrderExpirationMode);
			xmlWriter.WriteInt16("Seconds", this.Seconds);
			xmlWriter.WriteObject("Color", this.Color);
		}

		#endregion IXmlSerialize Members
	}
}
