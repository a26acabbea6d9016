/*
 * Records one bump of an order item from a kitchen queue: the bump time, business date, optional
 * fire and send times, queue, order and item ids, and send number. Only a binary form exists, and
 * the class is marked to be skipped by XML serialization.
 */
using Syrator;
using Syrator.Foundation;
using System;

namespace Pos
{
	[Serializable]
	[XmlSerializeIgnore]
	public class OrderItemBumpDetail : ISerialize
	{
		#region ISerialize Members

		public DateTimeOffset BumpTime { get; set; }

		public DateTime BusinessDate { get; set; }

		public DateTimeOffset? FireTime { get; set; }
		public Int32 KitchenQueueId { get; set; }

		public Int64 OrderId { get; set; }

		public Int32 OrderItemId { get; set; }

		public Int16 SendNumber { get; set; }

		public DateTimeOffset? SendTime { get; set; }

		/// <summary>
		/// Reads fields in Write's exact order. The two nullable times use the null-aware calls, so
		/// a missing time comes back as null.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.BumpTime = reader.ReadDateTimeOffset();
			this.BusinessDate = reader.ReadDateTime();
			this.FireTime = reader.ReadDateTimeOffsetNull();
			this.KitchenQueueId = reader.ReadInt32();
			this.OrderId = reader.ReadInt64();
			this.OrderItemId = reader.ReadInt32();
			this.SendNumber = reader.ReadInt16();
			this.SendTime = reader.ReadDateTimeOffsetNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTimeOffset(this.BumpTime);
			writer.WriteDateTime(this.BusinessDate);
			writer.WriteDateTimeOffsetNull(this.FireTime);
			writer.WriteInt32(this.KitchenQueueId);
			writer.WriteInt64(this.OrderId);
			writer.WriteInt32(this.OrderItemId);
			writer.WriteInt16(this.SendNumber);
			writer.WriteDateTimeOffsetNull(this.SendTime);
		}

		#endregion ISerialize Members
	}
}
