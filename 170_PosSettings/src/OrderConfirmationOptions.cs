/*
 * Holds how a future order is confirmed: three optional email template ids, a message and a
 * text-sending flag. Write emits the base fields and then these fields in declaration order, and
 * Read restores them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How a future order is confirmed to the customer.
	/// </summary>
	[DataContract]
	public class OrderConfirmationOptions : OwnedSettingsObject
	{
		/// <summary>
		/// The template ids are nullable, so "no template" stays distinct from an id of 0.
		/// </summary>
		private int? _cancellationEmailTemplateId;
		private int? _emailTemplateId;
		private int? _futureDateEmailTemplateId;
		private string _message;
		private bool _sendText;

		[DataMember]
		public int? CancellationEmailTemplateId
		{
			get { return _cancellationEmailTemplateId; }
			set { SetProperty(ref _cancellationEmailTemplateId, value); }
		}

		[DataMember]
		public int? EmailTemplateId
		{
			get { return _emailTemplateId; }
			set { SetProperty(ref _emailTemplateId, value); }
		}

		[DataMember]
		public int? FutureDateEmailTemplateId
		{
			get { return _futureDateEmailTemplateId; }
			set { SetProperty(ref _futureDateEmailTemplateId, value); }
		}

		[DataMember]
		public string Message
		{
			get { return _message; }
			set { SetProperty(ref _message, value); }
		}

		[DataMember]
		public bool SendText
		{
			get { return _sendText; }
			set { SetProperty(ref _sendText, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The three ids use the nullable Int32 pair, so a null id is written as null and read
			// back as null.
			_cancellationEmailTemplateId = reader.ReadInt32Null();
			_emailTemplateId = reader.ReadInt32Null();
			_futureDateEmailTemplateId = reader.ReadInt32Null();
			// The message may be null, and it is restored as null.
			_message = reader.ReadStringNull();
			// The send-text flag is the last field in the stream.
			_sendText = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_cancellationEmailTemplateId);
			writer.WriteInt32Null(_emailTemplateId);
			writer.WriteInt32Null(_futureDateEmailTemplateId);
			writer.WriteStringNull(_message);
			writer.WriteBoolean(_sendText);
		}
	}
}
