/*
 * Links a loyalty reward of the promotion reward type to a promotion by id. Both formats write the
 * base fields first and then the id, and a missing XML element keeps the current id.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class PromotionReward : LoyaltyReward
	{
		public int PromotionId { get; set; }

		public PromotionReward() : base(RewardType.Promotion) { }

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			PromotionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(PromotionId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			PromotionId = reader.ReadInt32("PromotionId", PromotionId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32("PromotionId", PromotionId);
		}
	}
}
