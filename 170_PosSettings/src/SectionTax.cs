using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One tax of a dining section.
	/// </summary>
	[DataContract]
	public class SectionTax : KeyedSettingsObject
	{
		private int _taxId;

		[DataMember]
		public int TaxId
		{
			get { return _taxId; }
			set { SetProperty(ref _taxId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_taxId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_taxId);
		}
	}
}
