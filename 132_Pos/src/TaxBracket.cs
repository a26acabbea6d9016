/*
 * Holds one bracket with From and To bounds, a tax amount and an id. It is stored as four
 * fixed-order binary values or as named XML elements.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class TaxBracket : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public decimal From { get; set; }
		public int Id { get; set; }
		public decimal TaxAmount { get; set; }
		public decimal To { get; set; }

		/// <summary>
		/// Binary order is From, Id, TaxAmount, To in both Read and Write, and changing one side
		/// alone misaligns every later value.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			From = reader.ReadDecimal();
			Id = reader.ReadInt32();
			TaxAmount = reader.ReadDecimal();
			To = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDecimal(From);
			writer.WriteInt32(Id);
			writer.WriteDecimal(TaxAmount);
			writer.WriteDecimal(To);
		}

		/// <summary>
		/// A missing XML element keeps the property's current value, so a new bracket leaves that
		/// value at zero.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			From = reader.ReadDecimal("From", From);
			Id = reader.ReadInt32("Id", Id);
			TaxAmount = reader.ReadDecimal("TaxAmount", TaxAmount);
			To = reader.ReadDecimal("To", To);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteDecimal("From", From);
			writer.WriteInt32("Id", Id);
			writer.WriteDecimal("TaxAmount", TaxAmount);
			writer.WriteDecimal("To", To);
		}
	}
}
