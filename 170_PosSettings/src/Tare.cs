using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A tare weight.
	/// </summary>
	[DataContract]
	public class Tare : NamedSettingsObject
	{
		private decimal _weight;

		[DataMember]
		public decimal Weight
		{
			get { return _weight; }
			set { SetProperty(ref _weight, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_weight = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_weight);
		}
	}
}
