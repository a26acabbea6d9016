using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A range of card numbers the Givex provider takes.
	/// </summary>
	[DataContract]
	public class GivexCardNumberRange : KeyedSettingsObject
	{
		private decimal _bottom;
		private decimal _top;

		[DataMember]
		public decimal Bottom
		{
			get { return _bottom; }
			set { SetProperty(ref _bottom, value); }
		}

		[DataMember]
		public decimal Top
		{
			get { return _top; }
			set { SetProperty(ref _top, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_bottom = reader.ReadDecimal();
			_top = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_bottom);
			writer.WriteDecimal(_top);
		}
	}
}
