using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents an item in a changeset that modified some Pos model entities associated with the starting Pos model entity.
	/// </summary>
	[Serializable]
	public class EditItem : ParentItem
	{
		/// <summary>
		/// Starts with an empty property list; children are created empty by ParentItem.
		/// </summary>
		public EditItem() : this(new Properties())
		{
		}

		public EditItem(Properties properties) : base(ItemType.Edit, properties)
		{
		}
	}
}
