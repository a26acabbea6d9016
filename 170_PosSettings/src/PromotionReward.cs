/*
 * A loyalty reward whose base type is fixed to Promotion and which carries the id of the promotion
 * it grants, streamed after the base reward fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A loyalty reward that grants a promotion.
	/// </summary>
	[DataContract]
	public class PromotionReward : LoyaltyReward
	{
		int _promotionId;

		[DataMember]
		public int PromotionId
		{
			get { return _promotionId; }
			set { SetProperty(ref _promotionId, value); }
		}

		public PromotionReward() : base(LoyaltyRewardType.Promotion)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Read after base.Read to match the order Write used.
			_promotionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_promotionId);
		}
	}
}
