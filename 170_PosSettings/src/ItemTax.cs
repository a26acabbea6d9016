/*
 * Attaches one tax to an item by holding the tax id; Read and Write append that one 32-bit value
 * after the keyed base object's data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A tax charged on an item.
	/// </summary>
	[DataContract]
	public class ItemTax : KeyedSettingsObject
	{
		int _taxId;

		[DataMember]
		public int TaxId
		{
			get { return _taxId; }
			set { SetProperty(ref _taxId, value); }
		}

		public ItemTax()
		{
		}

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
