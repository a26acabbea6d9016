using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents an item in a changeset that deleted some Pos model entities associated with the starting Pos model entity.
	/// </summary>
	[Serializable]
	public class DeleteItem : PropertiedItem
	{
		/// <summary>
		/// Starts with an empty property list rather than null, because the Properties setter
		/// rejects null.
		/// </summary>
		public DeleteItem() : this(new Properties())
		{
		}

		public DeleteItem(Properties properties) : base(ItemType.Delete, properties)
		{
		}
	}
}
