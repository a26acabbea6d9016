/*
 * One discount's totals, serialized as name, count and amount. Read and Write must both keep this
 * fixed order for the data to round-trip.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DiscountSummaryDetail : ISerialize
	{
		#region Data Members

		public string Name
		{
			get;
			set;
		}

		public int Count
		{
			get;
			set;
		}

		public decimal Amount
		{
			get;
			set;
		}

		#endregion

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Name = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Name);
			writer.WriteInt32(Count);
			writer.WriteDecimal(Amount);
		}

		#endregion
	}
}
