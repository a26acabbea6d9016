/*
 * Routes a printer group by one destination id. The constructor fixes the override kind as
 * Destination, and Read and Write append the id as a plain integer after the base fields.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract]
	public class PrinterGroupDestinationRoutingOverride : PrinterGroupRoutingOverride
	{
		int _destinationId;

		[DataMember]
		public int DestinationId
		{
			get { return _destinationId; }
			set { SetProperty(ref _destinationId, value); }
		}

		public PrinterGroupDestinationRoutingOverride() : base(PrinterGroupRoutingOverrideType.Destination)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_destinationId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_destinationId);
		}
	}
}
