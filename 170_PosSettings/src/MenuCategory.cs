using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A menu category and its menu items.
	/// </summary>
	[DataContract]
	public class MenuCategory : NamedSettingsObject
	{
		private string _description;
		private List<MenuCategoryMenuItem> _items = new List<MenuCategoryMenuItem>();

		[DataMember]
		public string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, value); }
		}

		[DataMember]
		public List<MenuCategoryMenuItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_description = reader.ReadStringNull();
			_items = reader.ReadObjectList<MenuCategoryMenuItem>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_description);
			writer.WriteObjectList(_items);
		}
	}
}
