/*
 * Adds an optional client location id and a receipt-line printing flag to the gift processor
 * options. Every override calls the base first, so these two fields always follow the base data,
 * in binary and XML alike. Binary Read must take them in the order Write emits them:
 * ClientLocationId, then PrintReceiptLines.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class TccGiftOptions : GiftProcessorOptions
	{
		#region Protected

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			ClientLocationId = reader.ReadInt32Null();
			PrintReceiptLines = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32Null(ClientLocationId);
			writer.WriteBoolean(PrintReceiptLines);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			ClientLocationId = reader.ReadInt32Null("ClientLocationId", ClientLocationId);
			PrintReceiptLines = reader.ReadBoolean("PrintReceiptLines", PrintReceiptLines);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32Null("ClientLocationId", ClientLocationId);
			writer.WriteBoolean("PrintReceiptLines", PrintReceiptLines);
		}

		#endregion

		#region Properties

		public int? ClientLocationId { get; set; }
		public bool PrintReceiptLines { get; set; }

		#endregion
	}
}
