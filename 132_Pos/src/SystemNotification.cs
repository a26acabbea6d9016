/*
 * Models a notification with content, an active flag, a UTC start and end window, and optional
 * presented and acknowledged times, plus a list of them. Both use only binary serialization and
 * are excluded from XML.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeIgnore]
	public class SystemNotification : ISerialize
	{
		public string Content { get; set; }
		public DateTime? CustomerAcknowledgedTime { get; set; }
		public DateTime EndDateTimeUTC { get; set; }
		public int Id { get; set; }
		public bool IsActive { get; set; }
		public DateTime? PresentedTime { get; set; }
		public DateTime StartDateTimeUTC { get; set; }

		/// <summary>
		/// The nullable times start as default(DateTime), not null, so an instance that has never
		/// been read reports them as set to DateTime.MinValue.
		/// </summary>
		public SystemNotification()
		{
			CustomerAcknowledgedTime = new DateTime?(default(DateTime));
			EndDateTimeUTC = default(DateTime);
			PresentedTime = new DateTime?(default(DateTime));
			StartDateTimeUTC = default(DateTime);
		}

		/// <summary>
		/// Values are read in the same order Write emits them, and both methods must change
		/// together or later values shift.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Content = reader.ReadString();
			CustomerAcknowledgedTime = reader.ReadDateTimeNull();
			EndDateTimeUTC = reader.ReadDateTime();
			Id = reader.ReadInt32();
			IsActive = reader.ReadBoolean();
			PresentedTime = reader.ReadDateTimeNull();
			StartDateTimeUTC = reader.ReadDateTime();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Content);
			writer.WriteDateTimeNull(CustomerAcknowledgedTime);
			writer.WriteDateTime(EndDateTimeUTC);
			writer.WriteInt32(Id);
			writer.WriteBoolean(IsActive);
			writer.WriteDateTimeNull(PresentedTime);
			writer.WriteDateTime(StartDateTimeUTC);
		}
	}

	[Serializable]
	[XmlSerializeIgnore]
	public class SystemNotifications : System.Collections.Generic.List<SystemNotification>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			// The count presizes the list before the items are added, and a negative count makes
			// this assignment throw.
			Capacity = count;
			for (var i = 0; i < count; i++)
			{
				var item = reader.ReadObject<SystemNotification>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
				writer.WriteObject(item);
		}
	}
}
