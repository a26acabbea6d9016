/*
 * Holds a fixed decimal amount as a loyalty reward of the gift-card reward type. Its binary and
 * XML readers and writers each handle the base fields first and then the amount.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class AddValueReward : LoyaltyReward
	{
		public decimal Amount { get; set; }

		public AddValueReward() : base(RewardType.GiftCard) { }

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Binary read must mirror Write's order, with base fields before the amount.
			Amount = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Amount);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal("Amount", Amount);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", Amount);
		}
	}
}
