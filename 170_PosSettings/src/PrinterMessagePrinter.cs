using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One printer a printer message is limited to.
	/// </summary>
	[DataContract]
	public class PrinterMessagePrinter : KeyedSettingsObject
	{
		private int _printerId;

		[DataMember]
		public int PrinterId
		{
			get { return _printerId; }
			set { SetProperty(ref _printerId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_printerId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_printerId);
		}
	}
}
