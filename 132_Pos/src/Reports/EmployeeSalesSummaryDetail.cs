/*
 * One employee's summary row, also marked XmlSerializeIgnore, serialized as name, order count,
 * guest count, ideal order count, gross sales, total transaction seconds and total till seconds.
 * Read and Write keep this exact order. Guest count and gross sales are Decimal while the other
 * counts and the second totals are Int32, so changing a property's type also changes which reader
 * and writer calls it needs.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class EmployeeSalesSummaryDetail : ISerialize
	{
		#region Data Members

		public String Name
		{
			get;
			set;
		}

		public Int32 OrderCount
		{
			get;
			set;
		}

		public Decimal GuestCount
		{
			get;
			set;
		}

		public Int32 IdealOrderCount
		{
			get;
			set;
		}

		public Decimal GrossSales
		{
			get;
			set;
		}

		public Int32 TotalTransactionSeconds
		{
			get;
			set;
		}

		public Int32 TotalTillSeconds
		{
			get;
			set;
		}

		#endregion

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Name = reader.ReadString();
			OrderCount = reader.ReadInt32();
			GuestCount = reader.ReadDecimal();
			IdealOrderCount = reader.ReadInt32();
			GrossSales = reader.ReadDecimal();
			TotalTransactionSeconds = reader.ReadInt32();
			TotalTillSeconds = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Name);
			writer.WriteInt32(OrderCount);
			writer.WriteDecimal(GuestCount);
			writer.WriteInt32(IdealOrderCount);
			writer.WriteDecimal(GrossSales);
			writer.WriteInt32(TotalTransactionSeconds);
			writer.WriteInt32(TotalTillSeconds);
		}

		#endregion
	}
}
