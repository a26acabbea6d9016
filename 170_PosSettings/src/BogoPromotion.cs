/*
 * Describes a buy-one-get-one promotion on top of the item-restricted promotion base: an optional
 * amount, whether it applies on its own, whether it may span seats, which item is free and how
 * pricing works. The constructor tags it with PromotionType.Bogo, and Read and Write carry these
 * fields after the base fields in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Buy one, get one.
	/// </summary>
	[DataContract]
	public class BogoPromotion : ItemRestrictedPromotion
	{
		/// <summary>
		/// Nullable, so a promotion can carry no amount at all; it uses the decimal Null variants
		/// in Read and Write.
		/// </summary>
		private decimal? _amount;
		private bool _automaticallyApply;
		private bool _canSpanMultipleSeats;
		private FreeItemType _freeItemType;
		private BogoPricingMethod _pricingMethod;

		public BogoPromotion()
			: base(PromotionType.Bogo)
		{
		}

		[DataMember]
		public decimal? Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, value); }
		}

		[DataMember]
		public bool AutomaticallyApply
		{
			get { return _automaticallyApply; }
			set { SetProperty(ref _automaticallyApply, value); }
		}

		[DataMember]
		public bool CanSpanMultipleSeats
		{
			get { return _canSpanMultipleSeats; }
			set { SetProperty(ref _canSpanMultipleSeats, value); }
		}

		[DataMember]
		public FreeItemType FreeItemType
		{
			get { return _freeItemType; }
			set { SetProperty(ref _freeItemType, value); }
		}

		[DataMember]
		public BogoPricingMethod PricingMethod
		{
			get { return _pricingMethod; }
			set { SetProperty(ref _pricingMethod, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_amount = reader.ReadDecimalNull();
			_automaticallyApply = reader.ReadBoolean();
			_canSpanMultipleSeats = reader.ReadBoolean();
			// Both enums travel as one byte each, so their values must fit 0 to 255.
			_freeItemType = (FreeItemType)reader.ReadByte();
			_pricingMethod = (BogoPricingMethod)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimalNull(_amount);
			writer.WriteBoolean(_automaticallyApply);
			writer.WriteBoolean(_canSpanMultipleSeats);
			writer.WriteByte((byte)_freeItemType);
			writer.WriteByte((byte)_pricingMethod);
		}
	}
}
