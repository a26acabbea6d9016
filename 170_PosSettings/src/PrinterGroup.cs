using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A group of printers items are routed to.
	/// </summary>
	[DataContract]
	public class PrinterGroup : NamedSettingsObject
	{
		private List<PrinterGroupPrinter> _printers = new List<PrinterGroupPrinter>();
		private List<PrinterGroupRoutingOverride> _routingOverrides = new List<PrinterGroupRoutingOverride>();

		[DataMember]
		public List<PrinterGroupPrinter> Printers
		{
			get { return _printers; }
			set { SetProperty(ref _printers, value); }
		}

		[DataMember]
		public List<PrinterGroupRoutingOverride> RoutingOverrides
		{
			get { return _routingOverrides; }
			set { SetProperty(ref _routingOverrides, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write. Each routing
		/// override is preceded by its type, which picks the derived class to read.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_printers = reader.ReadObjectList<PrinterGroupPrinter>();
			int count = reader.ReadInt32();
			_routingOverrides = new List<PrinterGroupRoutingOverride>(count);
			for (int i = 0; i < count; i++)
			{
				switch ((PrinterGroupRoutingOverrideType)reader.ReadByte())
				{
					case PrinterGroupRoutingOverrideType.Destination:
						_routingOverrides.Add(reader.ReadObject<PrinterGroupDestinationRoutingOverride>());
						break;
					case PrinterGroupRoutingOverrideType.Item:
						_routingOverrides.Add(reader.ReadObject<PrinterGroupItemRoutingOverride>());
						break;
					case PrinterGroupRoutingOverrideType.ItemGroup:
						_routingOverrides.Add(reader.ReadObject<PrinterGroupItemGroupRoutingOverride>());
						break;
					default:
						throw new InvalidDerivedTypeException();
				}
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_printers);
			writer.WriteInt32(_routingOverrides.Count);
			foreach (var routingOverride in _routingOverrides)
			{
				writer.WriteByte((byte)routingOverride.Type);
				writer.WriteObject(routingOverride);
			}
		}
	}
}
