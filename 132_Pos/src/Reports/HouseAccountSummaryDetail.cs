/*
 * One house account row, serialized as name, account number, balance and limit, an order Read and
 * Write both keep. Name and account number are both strings, so swapping them would still read
 * without error but would mislabel the values.
 */
using System;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class HouseAccountSummaryDetail : ISerialize
	{
		#region Data Members

		public String Name
		{
			get; set;
		}

		public String AccountNumber
		{
			get; set;
		}

		public Decimal Balance
		{
			get; set;
		}

		public Decimal Limit
		{
			get; set;
		}

		#endregion

		#region ISerialize Members

		void ISerialize.Read( IReader reader )
		{
			Name = reader.ReadString();
			AccountNumber = reader.ReadString();
			Balance = reader.ReadDecimal();
			Limit = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteString( Name );
			writer.WriteString( AccountNumber );
			writer.WriteDecimal( Balance );
			writer.WriteDecimal( Limit );
		}

		#endregion
	}
}
