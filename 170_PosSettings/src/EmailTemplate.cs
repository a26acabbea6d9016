/*
 * Holds the addressing and subject of an email, plus an optional id of the web content used as the
 * body, as a named settings object. Read and Write stream the six values after the base data in
 * one fixed order that follows the alphabetical field order. Each value uses the nullable variant
 * of the reader and writer calls, matching the nullable field types.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class EmailTemplate : NamedSettingsObject
	{
		[SerializeNull]
		private string _bcc;
		private Guid? _bodyWebContentId;
		[SerializeNull]
		private string _cc;
		[SerializeNull]
		private string _fromAddress;
		[SerializeNull]
		private string _fromName;
		[SerializeNull]
		private string _subject;

    [DataMember]
		public string Bcc
		{
			get { return _bcc; }
			set { SetProperty(ref _bcc, value, nameof(Bcc)); }
		}

    [DataMember]
		public Guid? BodyWebContentId
		{
			get { return _bodyWebContentId; }
			set { SetProperty(ref _bodyWebContentId, value, nameof(BodyWebContentId)); }
		}

    [DataMember]
		public string Cc
		{
			get { return _cc; }
			set { SetProperty(ref _cc, value, nameof(Cc)); }
		}

    [DataMember]
		public string FromAddress
		{
			get { return _fromAddress; }
			set { SetProperty(ref _fromAddress, value, nameof(FromAddress)); }
		}

    [DataMember]
		public string FromName
		{
			get { return _fromName; }
			set { SetProperty(ref _fromName, value, nameof(FromName)); }
		}

    [DataMember]
		public string Subject
		{
			get { return _subject; }
			set { SetProperty(ref _subject, value, nameof(Subject)); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// This sequence must mirror Write value for value; a field added or moved in one
			// method but not the other shifts every later read onto the wrong bytes.
			_bcc						= reader.ReadStringNull();
			_bodyWebContentId			= reader.ReadGuidNull();
			_cc							= reader.ReadStringNull();
			_fromAddress				= reader.ReadStringNull();
			_fromName					= reader.ReadStringNull();
			_subject					= reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(_bcc);
			writer.WriteGuidNull(_bodyWebContentId);
			writer.WriteStringNull(_cc);
			writer.WriteStringNull(_fromAddress);
			writer.WriteStringNull(_fromName);
			writer.WriteStringNull(_subject);
		}
	}
}
