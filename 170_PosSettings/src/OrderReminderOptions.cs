/*
 * Holds how a customer is reminded of a future order: an optional email template, a message, a
 * lead time in minutes and a reminder type. Write emits the base fields and then these fields in
 * declaration order, and Read restores them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How the customer is reminded of a future order.
	/// </summary>
	[DataContract]
	public class OrderReminderOptions : OwnedSettingsObject
	{
		private int? _emailTemplateId;
		private string _message;
		/// <summary>
		/// Stored as a 16-bit signed value, so the lead time is limited to 32767 minutes.
		/// </summary>
		private short _minutesBeforePickup;
		private OrderReminderType _type;

		[DataMember]
		public int? EmailTemplateId
		{
			get { return _emailTemplateId; }
			set { SetProperty(ref _emailTemplateId, value); }
		}

		[DataMember]
		public string Message
		{
			get { return _message; }
			set { SetProperty(ref _message, value); }
		}

		[DataMember]
		public short MinutesBeforePickup
		{
			get { return _minutesBeforePickup; }
			set { SetProperty(ref _minutesBeforePickup, value); }
		}

		[DataMember]
		public OrderReminderType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// A null template id round-trips as null, distinct from 0.
			_emailTemplateId = reader.ReadInt32Null();
			_message = reader.ReadStringNull();
			_minutesBeforePickup = reader.ReadInt16();
			// The reminder type travels as a signed byte, so its values must lie within -128..127.
			_type = (OrderReminderType)reader.ReadSByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_emailTemplateId);
			writer.WriteStringNull(_message);
			writer.WriteInt16(_minutesBeforePickup);
			writer.WriteSByte((sbyte)_type);
		}
	}
}
