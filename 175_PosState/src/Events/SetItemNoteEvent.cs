/*
 * Records a note set on one item within an order. The item is addressed by a 64-bit order id plus
 * a 32-bit item id. The note is the first field in the binary form and may be null.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	[ShouldCloneState]
	public class SetItemNoteEvent : EventBase, IOrderEvent
	{
		/// <summary>
		/// The note can be null, so the binary path writes and reads it with the null-aware string
		/// calls.
		/// </summary>
		[SerializeNull]
		private string _note;

		private long _orderId;

		private int _orderItemId;

		public string Note => _note;

		public long OrderId => _orderId;

		public int OrderItemId => _orderItemId;

		public SetItemNoteEvent()
			: base(Event.ItemNoteSet, mustSerialize: true)
		{
		}

		public SetItemNoteEvent(long orderId, int orderItemId, string note)
			: this()
		{
			_orderId = orderId;
			_orderItemId = orderItemId;
			_note = note;
		}

		/// <summary>
		/// Field order must match Write: note, then order id, then item id.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_note = reader.ReadStringNull();
			_orderId = reader.ReadInt64();
			_orderItemId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_note);
			writer.WriteInt64(_orderId);
			writer.WriteInt32(_orderItemId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_note = reader.ReadString("Note", _note);
			_orderId = reader.ReadInt64("OrderId", _orderId);
			_orderItemId = reader.ReadInt32("OrderItemId", _orderItemId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteString("Note", _note);
			writer.WriteInt64("OrderId", _orderId);
			writer.WriteInt32("OrderItemId", _orderItemId);
		}
	}
}
