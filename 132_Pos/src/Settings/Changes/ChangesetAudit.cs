using System;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// An audit for a changeset.
	/// </summary>
	[Serializable]
	public class ChangesetAudit : ISerialize
	{
		/// <summary>
		/// The action that was audited.
		/// </summary>
		public ChangesetAuditAction Action => _action;

		/// <summary>
		/// Additional notes are auditing information.
		/// </summary>
		public string Notes => _notes;

		/// <summary>
		/// The datetime that the action occurred.
		/// </summary>
		public DateTime Time => _time;

		/// <summary>
		/// The user that performed the action.
		/// </summary>
		public Guid? UserId => _userId;

		/// <summary>
		/// The web service account that performed the action.
		/// </summary>
		public Guid? WebServiceAccountId => _webServiceAccountId;

		private ChangesetAuditAction _action;
		
		/// <summary>
		/// Notes may be null and are written with the null-aware string form.
		/// </summary>
		[SerializeNull]
		private string _notes;
		
		private DateTime _time;

		private Guid? _userId;

		private Guid? _webServiceAccountId;

		public ChangesetAudit()
		{
		}

		public ChangesetAudit(ChangesetAuditAction action, DateTime time, Guid? userId, Guid? webServiceAccountId, string notes)
		{
			_action = action;
			_time = time;
			_userId = userId;
			_webServiceAccountId = webServiceAccountId;
			_notes = notes;
		}

		/// <summary>
		/// Binary layout: action byte, notes, time, user, account; Write must keep this same order.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			// The action is a single byte, so ChangesetAuditAction values must fit in 0 to 255.
			_action = (ChangesetAuditAction)reader.ReadByte();
			_notes = reader.ReadStringNull();
			_time = reader.ReadDateTime();
			_userId = reader.ReadGuidNull();
			_webServiceAccountId = reader.ReadGuidNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte((byte)_action);
			writer.WriteStringNull(_notes);
			writer.WriteDateTime(_time);
			writer.WriteGuidNull(_userId);
			writer.WriteGuidNull(_webServiceAccountId);
		}
	}
}
