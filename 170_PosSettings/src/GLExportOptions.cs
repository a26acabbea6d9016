using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The general ledger exports.
	/// </summary>
	[DataContract]
	public class GLExportOptions : OwnedSettingsObject
	{
		private List<GLExport> _exports = new List<GLExport>();

		[DataMember]
		public List<GLExport> Exports
		{
			get { return _exports; }
			set { SetProperty(ref _exports, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_exports = reader.ReadObjectList<GLExport>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_exports);
		}
	}
}
