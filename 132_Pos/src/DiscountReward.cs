/*
 * Describes a reward that applies a configured discount, looked up by its id, with optional
 * redemption rules. Binary and XML serialization write the base fields and then the id and
 * options.
 */
using System;
using Syrator.Foundation;
using Pos.Loyalty;

namespace Pos
{
	[Serializable]
	public class DiscountReward : LoyaltyReward
	{
		public int DiscountId { get; set; }

		[XmlSerializeDefault("RewardRedemptionOptions.None")]
		public RewardRedemptionOptions RedemptionOptions { get; set; }

		/// <summary>
		/// True only when the options equal Required exactly; assigning false stores None, which
		/// replaces any other option value.
		/// </summary>
		public bool RedemptionRequired
		{
			get { return RedemptionOptions == RewardRedemptionOptions.Required; }
			set { RedemptionOptions = value ? RewardRedemptionOptions.Required : RewardRedemptionOptions.None; }
		}
		public DiscountReward() : base(RewardType.Discount) { }

		/// <summary>
		/// Returns the configured discount's maximum amount from the location settings, not an
		/// amount worked out for any sale.
		/// </summary>
		public override decimal GetValue(Pos.Settings.ILocationSettings settings)
		{
			return settings.Discounts[DiscountId].MaximumAmount;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			DiscountId = reader.ReadInt32();
			// Options are stored as one byte, so they must fit in 0..255 to round-trip.
			RedemptionOptions = (RewardRedemptionOptions)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(DiscountId);
			writer.WriteByte((byte)RedemptionOptions);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			DiscountId = reader.ReadInt32("DiscountId", DiscountId);
			// If the element is missing, the options fall back to None rather than to the current
			// value, matching the XmlSerializeDefault attribute.
			RedemptionOptions = reader.ReadEnum("RedemptionOptions", RewardRedemptionOptions.None);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32("DiscountId", DiscountId);
			writer.WriteEnum("RedemptionOptions", RedemptionOptions, RewardRedemptionOptions.None);
		}
	}
}
