/*
 * Serializes a list of changeset audits as an Int32 count followed by each audit, and reads them
 * back by presizing the list to that count and appending each audit in stream order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// List of <see cref="ChangesetAudit"/>.
	/// </summary>
	[Serializable]
	public class ChangesetAudits : List<ChangesetAudit>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();

			// ReSharper disable once RedundantAssignment
			this.Capacity = count;

			for (var i = 0; i < count; ++i)
			{
				var change = reader.ReadObject<ChangesetAudit>();

				this.Add(change);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (var change in this)
			{
				writer.WriteObject(change);
			}
		}
	}
}
