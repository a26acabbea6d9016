/*
 * Records one loyalty event for a customer: which event, at which location, on which order, and
 * when it happened and was processed. It reads and writes this record either as a fixed sequence
 * of binary fields or as XML elements named after the properties.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class CustomerLoyaltyEvent : ISerialize, IXmlSerialize
	{
		public int Id { get; set; }
		public Guid CustomerId { get; set; }
		public int EventId { get; set; }
		public Guid LocationId { get; set; }
		public long OrderId { get; set; }
		public DateTime EventTime { get; set; }
		public DateTime ProcessedTime { get; set; }

		/// <summary>
		/// Fields are read in the same order that Write emits them, so the two methods must always
		/// change together.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			CustomerId = reader.ReadGuid();
			EventId = reader.ReadInt32();
			LocationId = reader.ReadGuid();
			OrderId = reader.ReadInt64();
			EventTime = reader.ReadDateTime();
			ProcessedTime = reader.ReadDateTime();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteGuid(CustomerId);
			writer.WriteInt32(EventId);
			writer.WriteGuid(LocationId);
			writer.WriteInt64(OrderId);
			writer.WriteDateTime(EventTime);
			writer.WriteDateTime(ProcessedTime);
		}

		/// <summary>
		/// Each element falls back to the property's current value when it is absent. Element names
		/// come from nameof, so renaming a property also renames its element, and older XML would
		/// no longer fill it.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			Id = reader.ReadInt32(nameof(Id), Id);
			CustomerId = reader.ReadGuid(nameof(CustomerId), CustomerId);
			EventId = reader.ReadInt32(nameof(EventId), EventId);
			LocationId = reader.ReadGuid(nameof(LocationId), LocationId);
			OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
			EventTime = reader.ReadDateTime(nameof(EventTime), EventTime);
			ProcessedTime = reader.ReadDateTime(nameof(ProcessedTime), ProcessedTime);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32(nameof(Id), Id);
			writer.WriteGuid(nameof(CustomerId), CustomerId);
			writer.WriteInt32(nameof(EventId), EventId);
			writer.WriteGuid(nameof(LocationId), LocationId);
			writer.WriteInt64(nameof(OrderId), OrderId);
			writer.WriteDateTime(nameof(EventTime), EventTime);
			writer.WriteDateTime(nameof(ProcessedTime), ProcessedTime);
		}
	}
}
