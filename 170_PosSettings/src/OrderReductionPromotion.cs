/*
 * Holds an order-reduction promotion. The constructor fixes its promotion type in the base, and
 * the fields add an amount, several application flags and three optional limits: an item count, an
 * item type and an order minimum. Write emits the base fields and then these eleven fields in
 * declaration order, and Read restores them in the same order with the same widths.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A reduction of the order or of some of its items.
	/// </summary>
	[DataContract]
	public class OrderReductionPromotion : ItemGroupRestrictedPromotion
	{
		private decimal _amount;
		private bool _appliesToComboComponents;
		private bool _appliesToModifiers;
		private bool _automaticallyApply;
		private bool _canSpanMultipleSeats;
		/// <summary>
		/// The three nullable fields keep "not set" distinct from 0, so a null count or minimum
		/// round-trips as null.
		/// </summary>
		private int? _discountedItemCount;
		private FreeItemType? _discountedItemType;
		private bool _limitDiscountedItems;
		private decimal? _orderMinimum;
		private bool _orderPromotionsRequiredItems;
		private OrderReductionType _reductionType;

		/// <summary>
		/// Every instance passes PromotionType.OrderReduction to the base, so the type is never
		/// chosen by the caller.
		/// </summary>
		public OrderReductionPromotion()
			: base(PromotionType.OrderReduction)
		{
		}

		[DataMember]
		public decimal Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, value); }
		}

		[DataMember]
		public bool AppliesToComboComponents
		{
			get { return _appliesToComboComponents; }
			set { SetProperty(ref _appliesToComboComponents, value); }
		}

		[DataMember]
		public bool AppliesToModifiers
		{
			get { return _appliesToModifiers; }
			set { SetProperty(ref _appliesToModifiers, value); }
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
		public int? DiscountedItemCount
		{
			get { return _discountedItemCount; }
			set { SetProperty(ref _discountedItemCount, value); }
		}

		[DataMember]
		public FreeItemType? DiscountedItemType
		{
			get { return _discountedItemType; }
			set { SetProperty(ref _discountedItemType, value); }
		}

		[DataMember]
		public bool LimitDiscountedItems
		{
			get { return _limitDiscountedItems; }
			set { SetProperty(ref _limitDiscountedItems, value); }
		}

		[DataMember]
		public decimal? OrderMinimum
		{
			get { return _orderMinimum; }
			set { SetProperty(ref _orderMinimum, value); }
		}

		[DataMember]
		public bool OrderPromotionsRequiredItems
		{
			get { return _orderPromotionsRequiredItems; }
			set { SetProperty(ref _orderPromotionsRequiredItems, value); }
		}

		[DataMember]
		public OrderReductionType ReductionType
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
			// The amount is streamed as a full decimal, with no rounding here.
			_amount = reader.ReadDecimal();
			_appliesToComboComponents = reader.ReadBoolean();
			_appliesToModifiers = reader.ReadBoolean();
			_automaticallyApply = reader.ReadBoolean();
			_canSpanMultipleSeats = reader.ReadBoolean();
			_discountedItemCount = reader.ReadInt32Null();
			// The nullable byte is cast to the nullable enum, so null stays null and a present
			// value must fit 0–255.
			_discountedItemType = (FreeItemType?)reader.ReadByteNull();
			_limitDiscountedItems = reader.ReadBoolean();
			// A null order minimum round-trips as null and does not become zero.
			_orderMinimum = reader.ReadDecimalNull();
			_orderPromotionsRequiredItems = reader.ReadBoolean();
			// ReductionType travels as one unsigned byte, so its values must fit 0–255.
			_reductionType = (OrderReductionType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_amount);
			writer.WriteBoolean(_appliesToComboComponents);
			writer.WriteBoolean(_appliesToModifiers);
			writer.WriteBoolean(_automaticallyApply);
			writer.WriteBoolean(_canSpanMultipleSeats);
			writer.WriteInt32Null(_discountedItemCount);
			// The lifted cast to byte? keeps null as null when writing.
			writer.WriteByteNull((byte?)_discountedItemType);
			writer.WriteBoolean(_limitDiscountedItems);
			writer.WriteDecimalNull(_orderMinimum);
			writer.WriteBoolean(_orderPromotionsRequiredItems);
			writer.WriteByte((byte)_reductionType);
		}
	}
}
