using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Sends what matches the override (a destination, an item group or items) to other printers
	/// than the printer group's own. The kind is fixed by the subclass.
	/// </summary>
	[DataContract]
	[KnownType(typeof(PrinterGroupDestinationRoutingOverride))]
	[KnownType(typeof(PrinterGroupItemGroupRoutingOverride))]
	[KnownType(typeof(PrinterGroupItemRoutingOverride))]
	[SerializeDerived(typeof(PrinterGroupDestinationRoutingOverride))]
	[SerializeDerived(typeof(PrinterGroupItemGroupRoutingOverride))]
	[SerializeDerived(typeof(PrinterGroupItemRoutingOverride))]
	public abstract class PrinterGroupRoutingOverride : NamedSettingsObject
	{
		private readonly PrinterGroupRoutingOverrideType _type;
		private List<PrinterGroupPrinter> _printers;

		protected PrinterGroupRoutingOverride(PrinterGroupRoutingOverrideType type)
		{
			_type = type;
			_printers = new List<PrinterGroupPrinter>();
		}

		[DataMember]
		public PrinterGroupRoutingOverrideType Type
		{
			get { return _type; }
		}

		[DataMember]
		public List<PrinterGroupPrinter> Printers
		{
			get { return _printers; }
			set { SetProperty(ref _printers, value); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_printers = reader.ReadObjectList<PrinterGroupPrinter>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_printers);
		}
	}
}
