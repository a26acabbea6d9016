/*
 * A routing override that matches a single item group id. The constructor fixes the ItemGroup
 * type, and Read and Write add the id after the base override's queue list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Routes the items of an item group to other kitchen queues.
	/// </summary>
	[DataContract]
	public class KitchenVideoGroupItemGroupRoutingOverride : KitchenVideoGroupRoutingOverride
	{
		int _itemGroupId;

		[DataMember]
		public int ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		/// <summary>
		/// ItemGroup is the byte KitchenVideoGroup writes ahead of this object and switches on to
		/// rebuild it.
		/// </summary>
		public KitchenVideoGroupItemGroupRoutingOverride() : base(KitchenVideoGroupRoutingOverrideType.ItemGroup)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_itemGroupId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_itemGroupId);
		}
	}
}
