/*
 * Records that an order has been set up as a future order. The event carries the customer's name,
 * email and phone, the pickup time, the lane and destination ids, an end-of-day marker, and four
 * yes/no choices that are packed into one flag byte. The full constructor builds that byte from
 * its booleans, and the Is/Made/Updating properties read single bits back out of it. The binary
 * Read/Write pair and the XML Read/Write pair each handle the same fields, and within each pair
 * the reader must follow the writer's field order and value forms.
 */
using System;
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SetFutureOrderEvent : EventBase, IOrderEvent
	{
		/// <summary>
		/// Email and phone may be null, so the binary path uses the null-aware string calls for
		/// these two fields; the name uses the plain string calls.
		/// </summary>
		[SerializeNull]
		private string _customerEmail;

		private string _customerName;

		[SerializeNull]
		private string _customerPhone;

		/// <summary>
		/// The "0" default given here matches the 0 that the XML Write and Read pass for
		/// DestinationId. If one of them changes, the other must change too.
		/// </summary>
		[XmlSerializeDefault("0")]
		private int _destinationId;

		[XmlSerializeDefault("false")]
		private bool _endOfDayTriggered;

		private int _laneId;

		/// <summary>
		/// Holds the four boolean choices as bits in one byte, so it is written as one byte and not
		/// as four separate fields.
		/// </summary>
		private SetFutureOrderEventOptions _options;

		private long _orderId;

		private DateTime _pickupTime;

		public string CustomerEmail => _customerEmail;

		public string CustomerName => _customerName;

		public string CustomerPhone => _customerPhone;

		public int DestinationId => _destinationId;

		public bool EndOfDayTriggered => _endOfDayTriggered;

		/// <summary>
		/// Each flag property masks out its own bit. With _options = 9, IsFutureDate computes 9
		/// &amp; 8 = 8 and returns true, while MadeCurrentDate computes 9 &amp; 4 = 0 and returns
		/// false.
		/// </summary>
		public bool IsFutureDate => (_options & SetFutureOrderEventOptions.FutureDate) == SetFutureOrderEventOptions.FutureDate;

		public bool IsOrderBeingEdited => (_options & SetFutureOrderEventOptions.OrderBeingEdited) == SetFutureOrderEventOptions.OrderBeingEdited;

		public int LaneId => _laneId;

		public long OrderId => _orderId;

		public bool MadeCurrentDate => (_options & SetFutureOrderEventOptions.MadeCurrentDate) == SetFutureOrderEventOptions.MadeCurrentDate;

		public DateTime PickupTime => _pickupTime;

		public bool UpdatingFutureDateOrder => (_options & SetFutureOrderEventOptions.UpdatingFutureDateOrder) == SetFutureOrderEventOptions.UpdatingFutureDateOrder;

		/// <summary>
		/// Deserialization creates the event through this constructor and then fills it in with
		/// Read. The base call fixes the event kind as FutureOrderSet and marks it to be
		/// serialized.
		/// </summary>
		public SetFutureOrderEvent()
			: base(Event.FutureOrderSet, mustSerialize: true)
		{
		}

		public SetFutureOrderEvent(long orderId, string customerName, string customerPhone, string customerEmail, DateTime pickupTime, int laneId, int destinationId, bool isOrderBeingEdited, bool updatingFutureDateOrder, bool madeCurrentDate, bool isFutureDate, bool endOfDayTriggered)
			: this()
		{
			_customerEmail = customerEmail;
			_customerName = customerName;
			_customerPhone = customerPhone;
			_destinationId = destinationId;
			_endOfDayTriggered = endOfDayTriggered;
			_laneId = laneId;
			_orderId = orderId;
			_pickupTime = pickupTime;
			// Each true argument ORs its bit into _options, which starts at None. For example,
			// isOrderBeingEdited and isFutureDate both true give 1 | 8 = 9.
			if (isOrderBeingEdited)
			{
				_options |= SetFutureOrderEventOptions.OrderBeingEdited;
			}
			if (updatingFutureDateOrder)
			{
				_options |= SetFutureOrderEventOptions.UpdatingFutureDateOrder;
			}
			if (madeCurrentDate)
			{
				_options |= SetFutureOrderEventOptions.MadeCurrentDate;
			}
			if (isFutureDate)
			{
				_options |= SetFutureOrderEventOptions.FutureDate;
			}
		}

		/// <summary>
		/// Reads fields in exactly the order Write emits them, after the base fields. Swapping any
		/// two lines here or in Write would misread every later value in the stream.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_customerEmail = reader.ReadStringNull();
			_customerName = reader.ReadString();
			_customerPhone = reader.ReadStringNull();
			_destinationId = reader.ReadInt32();
			_endOfDayTriggered = reader.ReadBoolean();
			_laneId = reader.ReadInt32();
			// The flag byte is cast straight back to the enum, so bits that have no defined name
			// come back unchanged.
			_options = (SetFutureOrderEventOptions)reader.ReadByte();
			_orderId = reader.ReadInt64();
			_pickupTime = reader.ReadDateTime();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_customerEmail);
			writer.WriteString(_customerName);
			writer.WriteStringNull(_customerPhone);
			writer.WriteInt32(_destinationId);
			writer.WriteBoolean(_endOfDayTriggered);
			writer.WriteInt32(_laneId);
			writer.WriteByte((byte)_options);
			writer.WriteInt64(_orderId);
			writer.WriteDateTime(_pickupTime);
		}

		/// <summary>
		/// Every element except DestinationId and EndOfDayTriggered falls back to the field's
		/// current value. Those two fall back to fixed defaults that match their
		/// XmlSerializeDefault attributes.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_customerEmail = reader.ReadString("CustomerEmail", _customerEmail);
			_customerName = reader.ReadString("CustomerName", _customerName);
			_customerPhone = reader.ReadString("CustomerPhone", _customerPhone);
			_destinationId = reader.ReadInt32("DestinationId", 0);
			_endOfDayTriggered = reader.ReadBoolean("EndOfDayTriggered", false);
			_laneId = reader.ReadInt32("LaneId", _laneId);
			_options = reader.ReadEnum("Options", _options);
			_orderId = reader.ReadInt64("OrderId", _orderId);
			_pickupTime = reader.ReadDateTime("PickupTime", _pickupTime);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteString("CustomerEmail", _customerEmail);
			writer.WriteString("CustomerName", _customerName);
			writer.WriteString("CustomerPhone", _customerPhone);
			writer.WriteInt32("DestinationId", _destinationId, 0);
			writer.WriteBoolean("EndOfDayTriggered", _endOfDayTriggered, false);
			writer.WriteInt32("LaneId", _laneId);
			writer.WriteEnum("Options", _options);
			writer.WriteInt64("OrderId", _orderId);
			writer.WriteDateTime("PickupTime", _pickupTime);
		}

		/// <summary>
		/// The enum is a byte, so it can hold at most eight flags. Four bit values are in use: 1,
		/// 2, 4 and 8.
		/// </summary>
		[Flags]
		private enum SetFutureOrderEventOptions : byte
		{
			None = 0,
			OrderBeingEdited = 1,
			UpdatingFutureDateOrder = 2,
			/// <summary>
			/// Updating has the same value, 2, as UpdatingFutureDateOrder, so both names set and
			/// test the same bit.
			/// </summary>
			Updating = 2,
			MadeCurrentDate = 4,
			FutureDate = 8
		}
	}
}
