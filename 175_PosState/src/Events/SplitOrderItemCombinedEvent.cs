/*
 * Records that selected items of an order are combined into one split item. The event carries a
 * denominator, the order id, the list of selected item ids, and a split item id. Unlike most
 * events here, the full constructor also sets the base TerminalId and EmployeeId. The binary form
 * stores the id list as a nested object, while the XML form stores it as a wrapped list of int
 * elements.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SplitOrderItemCombinedEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
	{
		/// <summary>
		/// Stored as a byte, so the denominator is limited to 0 to 255.
		/// </summary>
		public byte Denominator { get; set; }

		public long OrderId { get; set; }

		public IdList SelectedOrderItemIds { get; set; }

		/// <summary>
		/// A 16-bit value, read and written with the Int16 calls in both paths.
		/// </summary>
		public short SplitItemId { get; set; }

		public SplitOrderItemCombinedEvent()
			: base(Event.SplitOrderItemCombined, mustSerialize: true)
		{
		}

		/// <summary>
		/// The terminal and employee ids go to the inherited base properties rather than to fields
		/// of this class.
		/// </summary>
		public SplitOrderItemCombinedEvent(int terminalId, int employeeId, long orderId, IdList selectedOrderItemIds, byte denominator, short splitItemId)
			: this()
		{
			TerminalId = terminalId;
			EmployeeId = employeeId;
			Denominator = denominator;
			OrderId = orderId;
			SelectedOrderItemIds = selectedOrderItemIds;
			SplitItemId = splitItemId;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			Denominator = reader.ReadByte();
			OrderId = reader.ReadInt64();
			// The id list is read as a nested serialized object, matching the WriteObject call in
			// Write.
			SelectedOrderItemIds = reader.ReadObject<IdList>();
			SplitItemId = reader.ReadInt16();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte(Denominator);
			writer.WriteInt64(OrderId);
			writer.WriteObject(SelectedOrderItemIds);
			writer.WriteInt16(SplitItemId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			Denominator = reader.ReadByte("Denominator", Denominator);
			OrderId = reader.ReadInt64("OrderId", OrderId);
			// Items are read from a SelectedOrderItemIds wrapper holding one SelectedOrderItemId
			// element per id. These are the same names the XML Write uses.
			SelectedOrderItemIds = reader.ReadInt32List<IdList>("SelectedOrderItemIds", "SelectedOrderItemId", SelectedOrderItemIds);
			SplitItemId = reader.ReadInt16("SplitItemId", SplitItemId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteByte("Denominator", Denominator);
			writer.WriteInt64("OrderId", OrderId);
			writer.WriteInt32List("SelectedOrderItemIds", "SelectedOrderItemId", SelectedOrderItemIds);
			writer.WriteInt16("SplitItemId", SplitItemId);
		}
	}
}
