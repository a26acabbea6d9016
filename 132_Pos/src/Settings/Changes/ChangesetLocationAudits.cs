using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Binary form is a count followed by that many audits.
	/// </summary>
	[Serializable]
	public class ChangesetLocationAudits : List<ChangesetLocationAudit>, ISerialize
	{
		#region ISerialize Members

		/// <summary>
		/// Populates an object from a binary stream.
		/// </summary>
		/// <param name="reader">The binary reader to use.</param>
		void ISerialize.Read(IReader reader)
		{
			var length = reader.ReadInt32();
			// Preallocates from the stored count; a negative count would make the Capacity
			// assignment throw.
			Capacity = length;
			for (var i = 0; i < length; i++)
			{
				var audit = reader.ReadObject<ChangesetLocationAudit>();
				Add(audit);
			}
		}

		/// <summary>
		/// Converts an object to a binary stream.
		/// </summary>
		/// <param name="writer">The binary writer to use.</param>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var audit in this)
			{
				writer.WriteObject(audit);
			}
		}

		#endregion ISerialize Members
	}
}
