/*
 * Routes a printer group by a list of item entries. The constructor fixes the override kind as
 * Item, and Read and Write append the list after the base fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract]
	public class PrinterGroupItemRoutingOverride : PrinterGroupRoutingOverride
	{
		List<PrinterGroupItemRoutingOverrideItem> _items;

		[DataMember]
		public List<PrinterGroupItemRoutingOverrideItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		public PrinterGroupItemRoutingOverride() : base(PrinterGroupRoutingOverrideType.Item)
		{
			// The list is created here so a new override starts empty rather than null. Read then
			// replaces it with the list the reader builds.
			_items = new List<PrinterGroupItemRoutingOverrideItem>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_items = reader.ReadObjectList<PrinterGroupItemRoutingOverrideItem>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_items);
		}
	}
}
