/*
 * Records a change of destination for an order. The event carries the order id and the new
 * destination id, and can be built by Newtonsoft.Json as well as by the binary and XML readers.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Events
{
	[ShouldCloneState]
	public class SetOrderDestinationEvent : EventBase, IOrderEvent
	{
		private int _destinationId;

		private long _orderId;

		public int DestinationId => _destinationId;

		public long OrderId => _orderId;

		public SetOrderDestinationEvent()
			: base(Event.OrderDestinationSet, mustSerialize: true)
		{
		}

		/// <summary>
		/// Newtonsoft.Json calls this constructor when deserializing, matching JSON properties to
		/// the parameters orderId and destinationId.
		/// </summary>
		[JsonConstructor]
		public SetOrderDestinationEvent(long orderId, int destinationId)
			: this()
		{
			_orderId = orderId;
			_destinationId = destinationId;
		}

		/// <summary>
		/// The destination id is read first, then the order id, matching Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_destinationId = reader.ReadInt32();
			_orderId = reader.ReadInt64();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_destinationId);
			writer.WriteInt64(_orderId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_destinationId = reader.ReadInt32("DestinationId", _destinationId);
			_orderId = reader.ReadInt64("OrderId", _orderId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("DestinationId", _destinationId);
			writer.WriteInt64("OrderId", _orderId);
		}
	}
}
