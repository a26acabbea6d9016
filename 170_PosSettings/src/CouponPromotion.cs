/*
 * Defines a coupon promotion on top of the item-group-restricted base: an amount, how it is
 * applied and distributed, its coupon type, a limit on discounted items and whether modifiers
 * count. The constructor tags it with PromotionType.Coupon, and Read and Write carry the six
 * fields after the base fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A coupon.
	/// </summary>
	[DataContract]
	public class CouponPromotion : ItemGroupRestrictedPromotion
	{
		/// <summary>
		/// Not nullable, unlike the BOGO amount, so a coupon always has an amount, zero by default.
		/// </summary>
		private decimal _amount;
		private CouponApplication _application;
		private bool _appliesToModifiers;
		private CouponType _couponType;
		private int _discountedItemLimit;
		private CouponDistribution _distribution;

		public CouponPromotion()
			: base(PromotionType.Coupon)
		{
		}

		[DataMember]
		public decimal Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, value); }
		}

		[DataMember]
		public CouponApplication Application
		{
			get { return _application; }
			set { SetProperty(ref _application, value); }
		}

		[DataMember]
		public bool AppliesToModifiers
		{
			get { return _appliesToModifiers; }
			set { SetProperty(ref _appliesToModifiers, value); }
		}

		[DataMember]
		public CouponType CouponType
		{
			get { return _couponType; }
			set { SetProperty(ref _couponType, value); }
		}

		[DataMember]
		public int DiscountedItemLimit
		{
			get { return _discountedItemLimit; }
			set { SetProperty(ref _discountedItemLimit, value); }
		}

		[DataMember]
		public CouponDistribution Distribution
		{
			get { return _distribution; }
			set { SetProperty(ref _distribution, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_amount = reader.ReadDecimal();
			// Application, coupon type and distribution each travel as one byte, so their enum
			// values must fit 0 to 255.
			_application = (CouponApplication)reader.ReadByte();
			_appliesToModifiers = reader.ReadBoolean();
			_couponType = (CouponType)reader.ReadByte();
			// The discounted-item limit is a plain 32-bit integer with no null, so zero is an
			// ordinary stored value.
			_discountedItemLimit = reader.ReadInt32();
			_distribution = (CouponDistribution)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_amount);
			writer.WriteByte((byte)_application);
			writer.WriteBoolean(_appliesToModifiers);
			writer.WriteByte((byte)_couponType);
			writer.WriteInt32(_discountedItemLimit);
			writer.WriteByte((byte)_distribution);
		}
	}
}
