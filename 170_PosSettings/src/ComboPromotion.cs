/*
 * Defines a combo promotion: a list of combo components sold together for one decimal price, plus
 * flags for automatic application and spanning seats. The constructor tags it with
 * PromotionType.Combo for the promotion base, and Read and Write carry the four fields after the
 * base fields in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Special pricing of a combination of components.
	/// </summary>
	[DataContract]
	public class ComboPromotion : Promotion
	{
		private bool _automaticallyApply;
		private bool _canSpanMultipleSeats;
		/// <summary>
		/// Starts empty; Read swaps in the list built by the reader, and each component writes its
		/// own fields through WriteObjectList.
		/// </summary>
		private List<ComboComponent> _components = new List<ComboComponent>();
		private decimal _price;

		public ComboPromotion()
			: base(PromotionType.Combo)
		{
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
		public List<ComboComponent> Components
		{
			get { return _components; }
			set { SetProperty(ref _components, value); }
		}

		[DataMember]
		public decimal Price
		{
			get { return _price; }
			set { SetProperty(ref _price, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_automaticallyApply = reader.ReadBoolean();
			_canSpanMultipleSeats = reader.ReadBoolean();
			_components = reader.ReadObjectList<ComboComponent>();
			// The price is read last, so adding a field in front of it would misread it from
			// streams written before the change.
			_price = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_automaticallyApply);
			writer.WriteBoolean(_canSpanMultipleSeats);
			writer.WriteObjectList(_components);
			writer.WriteDecimal(_price);
		}
	}
}
