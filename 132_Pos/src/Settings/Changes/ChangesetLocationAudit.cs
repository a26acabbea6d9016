/*
 * Read-only record of one action taken on a changeset at a location: what was done, when, by which
 * user or web service account, and with what optional notes. The fields are set only by the full
 * constructor or by the binary Read, which must keep Write's field order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	[Serializable]
	public class ChangesetLocationAudit : ISerialize
	{
		public ChangesetLocationAuditAction Action
		{
			get { return _action; }
		}

		public string Notes
		{
			get { return _notes; }
		}

		public DateTime Time
		{
			get { return _time; }
		}

		public Guid? UserId
		{
			get { return _userId; }
		}

		public Guid? WebServiceAccountId
		{
			get { return _webServiceAccountId; }
		}

		private ChangesetLocationAuditAction _action;
		[SerializeNull]
		private string _notes;
		private DateTime _time;
		private Guid? _userId;
		private Guid? _webServiceAccountId;

		/// <summary>
		/// Leaves every field at its default until the binary Read fills them in.
		/// </summary>
		public ChangesetLocationAudit() { }

		public ChangesetLocationAudit(ChangesetLocationAuditAction action, DateTime time, Guid? userId, Guid? webServiceAccountId, string notes)
		{
			_action = action;
			_time = time;
			_userId = userId;
			_webServiceAccountId = webServiceAccountId;
			_notes = notes;
		}

		#region ISerialize Members

		/// <summary>
		/// Populates an object from a binary stream.
		/// </summary>
		/// <param name="reader">The binary reader to use.</param>
		void ISerialize.Read(IReader reader)
		{
			// Action travels as a full Int32 and is cast back to the enum. A C# cast does not
			// check the range, so any stored number comes back as an enum value.
			_action = (ChangesetLocationAuditAction)reader.ReadInt32();
			_notes = reader.ReadStringNull();
			_time = reader.ReadDateTime();
			// Both ids are nullable, so an audit can name a user, a web service account, both or
			// neither.
			_userId = reader.ReadGuidNull();
			_webServiceAccountId = reader.ReadGuidNull();
		}

		/// <summary>
		/// Converts an object to a binary stream.
		/// </summary>
		/// <param name="writer">The binary writer to use.</param>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32((int)_action);
			writer.WriteStringNull(_notes);
			writer.WriteDateTime(_time);
			writer.WriteGuidNull(_userId);
			writer.WriteGuidNull(_webServiceAccountId);
		}

		#endregion ISerialize Members
	}
}
