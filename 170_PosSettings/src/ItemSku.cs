using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One SKU of an item.
	/// </summary>
	[DataContract]
	public class ItemSku : KeyedSettingsObject
	{
		private string _sku;

		[DataMember]
		public string Sku
		{
			get { return _sku; }
			set { SetProperty(ref _sku, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_sku = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_sku);
		}
	}
}
