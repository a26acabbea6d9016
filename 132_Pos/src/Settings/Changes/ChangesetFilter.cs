/*
 * Binary-serializable search criteria for changesets: a date range, location ids, a status and
 * free text. Read must mirror Write's order. Status travels as a single byte, and only Text uses
 * the null-aware string calls.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Extensions;

namespace Pos.Settings.Changes
{
	[Serializable]
	public class ChangesetFilter : ISerialize
	{
		public DateRange DateRange { get; set; }

		public GuidList LocationIds { get; set; }

		public ChangesetFilterStatus Status { get; set; }

		[SerializeNull]
		public string Text { get; set; }

		#region ISerialize members

		void ISerialize.Read(IReader reader)
		{
			DateRange = reader.ReadObject<DateRange>();
			LocationIds = reader.ReadObject<GuidList>();
			Status = (ChangesetFilterStatus)reader.ReadByte();
			Text = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObject(DateRange);
			writer.WriteObject(LocationIds);
			writer.WriteByte((byte)Status);
			writer.WriteStringNull(Text);
		}

		#endregion ISerialize members
	}
}
