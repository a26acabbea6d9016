/*
 * Configures a promotion of type GiftCard: a decimal amount, flags for applying it automatically
 * and for spanning several seats, and a reduction type. It builds on ItemRestrictedPromotion,
 * passing PromotionType.GiftCard up through the constructor. It extends the base stream by
 * appending its four values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A reduction paid for with a gift card.
	/// </summary>
	[DataContract]
	public class GiftCardPromotion : ItemRestrictedPromotion
	{
		private decimal _amount;
		private bool _automaticallyApply;
		private bool _canSpanMultipleSeats;
		private GiftCardPromotionReductionType _reductionType;

		public GiftCardPromotion()
			: base(PromotionType.GiftCard)
		{
		}

		[DataMember]
		public decimal Amount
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
		public GiftCardPromotionReductionType ReductionType
		{
			get { return _reductionType; }
			set { SetProperty(ref _reductionType, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Read takes a decimal, two booleans, then an int, exactly as Write emits them.
			// Swapping the two boolean lines in only one method would silently exchange
			// AutomaticallyApply and CanSpanMultipleSeats, since both have the same type.
			_amount = reader.ReadDecimal();
			_automaticallyApply = reader.ReadBoolean();
			_canSpanMultipleSeats = reader.ReadBoolean();
			_reductionType = (GiftCardPromotionReductionType)reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_amount);
			writer.WriteBoolean(_automaticallyApply);
			writer.WriteBoolean(_canSpanMultipleSeats);
			// The reduction type goes out as a 32-bit int and is cast back to the enum on Read.
			writer.WriteInt32((int)_reductionType);
		}
	}
}
