/*
 * One discount group's totals, serialized as group name, count and amount. Read and Write use this
 * same fixed order, so adding a field means changing both methods at the same position.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DiscountGroupSummaryDetail : ISerialize
	{
		#region Data Members

		public string GroupName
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
			GroupName = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(GroupName);
			writer.WriteInt32(Count);
			writer.WriteDecimal(Amount);
		}

		#endregion
	}
}
