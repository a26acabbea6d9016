using System;
using Syrator.Foundation;

namespace Pos
{
	/// <summary>
	/// Override for mapping Queues to a specific item group.
	/// Any Item that is part of the Item Group will use the Queue.
	/// </summary>
	[Serializable]
	public class VideoGroupItemGroupOverride : VideoGroupRoutingOverride
	{
		/// <summary>
		/// Gets or sets the Item Group id.
		/// </summary>
		public int ItemGroupId { get; set; }

		#region Custom Implementation Details

		/// <summary>
		/// Reads the object's state from a stream of data.
		/// Use only keeping backwards compatibility.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// Base fields come first; ItemGroupId must stay last to match Write.
			base.Read(reader);
			ItemGroupId = reader.ReadInt32();
		}

		/// <summary>
		/// Writes the object's state to a stream of data.
		/// Use only keeping backwards compatibility.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			// Must mirror Read: base fields, then ItemGroupId.
			base.Write(writer);
			writer.WriteInt32(ItemGroupId);
		}

		/// <summary>
		/// Reads the object's xml state from a stream of data.
		/// Use only keeping backwards compatibility.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// A missing ItemGroupId element keeps the current value, 0 for a new instance.
			ItemGroupId = reader.ReadInt32("ItemGroupId", ItemGroupId);
		}

		/// <summary>
		/// Writes the object's xml state to a stream of data.
		/// Use only keeping backwards compatibility.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("ItemGroupId", ItemGroupId);
		}

		#endregion
	}
}
