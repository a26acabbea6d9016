/*
 * Routes a printer group by one item group id. The constructor fixes the kind to ItemGroup so it
 * always agrees with the class, and Read and Write append the id after the base fields.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract]
	public class PrinterGroupItemGroupRoutingOverride : PrinterGroupRoutingOverride
	{
		int _itemGroupId;

		[DataMember]
		public int ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		public PrinterGroupItemGroupRoutingOverride() : base(PrinterGroupRoutingOverrideType.ItemGroup)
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
