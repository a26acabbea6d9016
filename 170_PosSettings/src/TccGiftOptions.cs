using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Gift card processor account settings for the TCC provider.
	/// </summary>
	[DataContract]
	public class TccGiftOptions : GiftProcessorOptions
	{
		private int? _clientLocationId;
		private bool _printReceiptLines;

		public TccGiftOptions()
			: base(GiftProcessor.Tcc)
		{
		}

		[DataMember]
		public int? ClientLocationId
		{
			get { return _clientLocationId; }
			set { SetProperty(ref _clientLocationId, value); }
		}

		[DataMember]
		public bool PrintReceiptLines
		{
			get { return _printReceiptLines; }
			set { SetProperty(ref _printReceiptLines, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_clientLocationId = reader.ReadInt32Null();
			_printReceiptLines = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_clientLocationId);
			writer.WriteBoolean(_printReceiptLines);
		}
	}
}
