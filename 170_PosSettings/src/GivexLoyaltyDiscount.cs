using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A discount Givex loyalty points redeem, and its point value.
	/// </summary>
	[DataContract]
	public class GivexLoyaltyDiscount : KeyedSettingsObject
	{
		private int _discountId;
		private decimal _pointValue;

		/// <summary>
		/// Upper bound for PointValue, as for the Heartland discounts; setting the property does not enforce it.
		/// </summary>
		public static decimal MaxValuePoint
		{
			get { return 999999999.99M; }
		}

		[DataMember]
		public int DiscountId
		{
			get { return _discountId; }
			set { SetProperty(ref _discountId, value); }
		}

		[DataMember]
		public decimal PointValue
		{
			get { return _pointValue; }
			set { SetProperty(ref _pointValue, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_discountId = reader.ReadInt32();
			_pointValue = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_discountId);
			writer.WriteDecimal(_pointValue);
		}
	}
}
