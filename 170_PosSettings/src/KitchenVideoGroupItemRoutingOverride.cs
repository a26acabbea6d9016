/*
 * A routing override that matches a list of items rather than a single id. The constructor fixes
 * the Item type, and Read and Write add the item list after the base override's queue list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Routes the listed items to other kitchen queues.
	/// </summary>
	[DataContract]
	public class KitchenVideoGroupItemRoutingOverride : KitchenVideoGroupRoutingOverride
	{
		List<KitchenVideoGroupItemRoutingOverrideItem> _items;

		[DataMember]
		public List<KitchenVideoGroupItemRoutingOverrideItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		public KitchenVideoGroupItemRoutingOverride() : base(KitchenVideoGroupRoutingOverrideType.Item)
		{
			// Starts empty so that items can be added before any Read. Read replaces the list with
			// the one from the stream.
			_items = new List<KitchenVideoGroupItemRoutingOverrideItem>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_items = reader.ReadObjectList<KitchenVideoGroupItemRoutingOverrideItem>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_items);
		}
	}
}
