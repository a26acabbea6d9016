/*
 * Holds one revenue center's row and serializes it as id, name, count and amount, in that fixed
 * order. Read must consume the fields in the same order Write emits them, or every later value
 * shifts.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DailyRevenueCenterDetail : ISerialize
	{
		#region Data Members

		public int RevenueCenterId
		{
			get;
			set;
		}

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
			RevenueCenterId = reader.ReadInt32();
			Name = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(RevenueCenterId);
			writer.WriteString(Name);
			writer.WriteInt32(Count);
			writer.WriteDecimal(Amount);
		}

		#endregion
	}
}
