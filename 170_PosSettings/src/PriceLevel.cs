using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A price level.
	/// </summary>
	[DataContract]
	public class PriceLevel : NamedSettingsObject
	{
		private decimal _price;

		[DataMember]
		public decimal Price
		{
			get { return _price; }
			set { SetProperty(ref _price, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_price = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_price);
		}
	}
}
