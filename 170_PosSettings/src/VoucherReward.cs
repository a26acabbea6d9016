using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A loyalty reward given as a voucher.
	/// </summary>
	[DataContract]
	public class VoucherReward : LoyaltyReward
	{

		public VoucherReward() : base(LoyaltyRewardType.Voucher)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
		}
	}
}
