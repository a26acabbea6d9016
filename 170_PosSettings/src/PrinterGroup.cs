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

		[DataMember]
		public List<PrinterGroupPrinter> Printers
		{
			get { return _printers; }
			set { SetProperty(ref _printers, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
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
