using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One bracket of a bracket tax.
	/// </summary>
	[DataContract]
	public class TaxBracket : KeyedSettingsObject
	{
		private decimal _from;
		private decimal _taxAmount;
		private decimal _to;

		[DataMember]
		public decimal From
		{
			get { return _from; }
			set { SetProperty(ref _from, value); }
		}

		[DataMember]
		public decimal TaxAmount
		{
			get { return _taxAmount; }
			set { SetProperty(ref _taxAmount, value); }
		}

		[DataMember]
		public decimal To
		{
			get { return _to; }
			set { SetProperty(ref _to, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_from = reader.ReadDecimal();
			_taxAmount = reader.ReadDecimal();
			_to = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_from);
			writer.WriteDecimal(_taxAmount);
			writer.WriteDecimal(_to);
		}
	}
}
