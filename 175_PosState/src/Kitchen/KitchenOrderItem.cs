/*
 * Holds one line of a kitchen order together with its nested modifiers, and persists it both as a
 * positional binary stream and as named XML elements. Sent, fired and bumped are not stored flags:
 * each is derived from whether SentTime, FireTime or BumpTime differs from DateTime.MinValue, so
 * setting or clearing those times changes the state. Modifiers are written and read last in both
 * formats, after all scalar fields.
 */
using System;
using System.Diagnostics;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.State.Interfaces;
using System.Collections.Generic;

namespace Pos.State.Kitchen
{
	[DebuggerDisplay("Id: {Id} - Description: {Description}")]
	public class KitchenOrderItem : IKitchenOrderItem, IAlternateKitchenNameComparisonItem, ISerialize, IXmlSerialize, IKitchenOrderItemModifier
	{
		public byte AutoNumber { get; set; }

		public string AutoNumberPrefix { get; set; }

		public int AutoNumberItemGroupId { get; set; }

        /// <summary>
        /// Still serialized in both formats despite being obsolete, so it keeps its slot in the
        /// binary layout.
        /// </summary>
        [Obsolete]
        public int BumpDeviceId { get; set; }

        public int BumpQueueId { get; set; }

		public DateTime BumpTime { get; set; }

		public int CompositeOrderItemId { get; set; }

		public string Description { get; set; }

		public int FireDeviceId { get; set; }

		public DateTime FireTime { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// Bumped, fired and sent all treat DateTime.MinValue as "not yet happened", so a newly
		/// constructed item is none of the three.
		/// </summary>
		public bool IsBumped { get { return BumpTime != DateTime.MinValue; } }

		public bool IsComplete { get; set; }

		public bool IsEditing { get; set; }

		public bool IsFired { get{ return FireTime != DateTime.MinValue; } }

		public bool IsHeld { get; set; }

		public bool IsRecalled { get; set; }

		public bool IsReleased { get; set; }

		public bool IsSent { get { return SentTime != DateTime.MinValue; } }

		public int ItemId { get; set; }

        public KitchenOrderItemModifiers Modifiers { get; set; }

		/// <summary>
		/// Exposes only the collection's values, so code going through this interface sees the
		/// modifiers without their keys.
		/// </summary>
		IEnumerable<IModifier> IAlternateKitchenNameComparisonItem.Modifiers => Modifiers.Values;

		public bool Moved { get; set; }

		public long MovedOrderId { get; set; }

		public int MovedOrderItemId { get; set; }

		public string Note { get; set; }

		public DateTime OrderTime { get; set; }

		public int OriginalParentId { get; set; }

		/// <summary>
		/// Stored as a signed byte in both formats, so values are limited to -128 through 127.
		/// </summary>
		public sbyte Person { get; set; }

		public int Quantity { get; set; }

		public DateTime SentTime { get; set; }

		public bool ShowSeatInformation { get; set; }

		public int SortPriority { get; set; }

		public bool Voided { get; set; }

		public bool WasEdited { get; set; }

        public int KitchenOrderId { get; set; }

		/// <summary>
		/// Modifiers starts empty rather than null, since the interface view and both serializers
		/// read from it.
		/// </summary>
		public KitchenOrderItem()
		{
            Modifiers = new KitchenOrderItemModifiers();
		}

		public KitchenOrderItem Clone()
		{
			return BinarySerializer.Clone(this);
		}

		/// <summary>
		/// Fixed field order that must match ISerialize.Write exactly; here AutoNumberPrefix and
		/// AutoNumberItemGroupId sit right after AutoNumber.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			AutoNumber = reader.ReadByte();
            AutoNumberPrefix = reader.ReadStringNull();
            AutoNumberItemGroupId = reader.ReadInt32();
            BumpDeviceId = reader.ReadInt32();
            BumpQueueId = reader.ReadInt32();
			BumpTime = reader.ReadDateTime();
			CompositeOrderItemId = reader.ReadInt32();
			Description = reader.ReadStringNull();
			FireDeviceId = reader.ReadInt32();
			FireTime = reader.ReadDateTime();
			Id = reader.ReadInt32();
			IsComplete = reader.ReadBoolean();
			IsEditing = reader.ReadBoolean();
			IsHeld = reader.ReadBoolean();
			IsRecalled = reader.ReadBoolean();
			IsReleased = reader.ReadBoolean();
			ItemId = reader.ReadInt32();
            KitchenOrderId = reader.ReadInt32();
			Moved = reader.ReadBoolean();
			MovedOrderId = reader.ReadInt64();
			MovedOrderItemId = reader.ReadInt32();
			Note = reader.ReadStringNull();
			OrderTime = reader.ReadDateTime();
            OriginalParentId = reader.ReadInt32();
			Person = reader.ReadSByte();
			Quantity = reader.ReadInt32();
			SentTime = reader.ReadDateTime();
			ShowSeatInformation = reader.ReadBoolean();
			SortPriority = reader.ReadInt32();
			Voided = reader.ReadBoolean();
		    WasEdited = reader.ReadBoolean();

			// Replaces the collection created by the constructor with the one read from the
			// stream.
			Modifiers = reader.ReadObject<KitchenOrderItemModifiers>();
		}

		/// <summary>
		/// Current values act as fallbacks for missing elements. The XML form carries no
		/// AutoNumberPrefix or AutoNumberItemGroupId, since both the XML Read and Write skip them,
		/// so those fields keep whatever they held.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			AutoNumber = reader.ReadByte("AutoNumber", AutoNumber);
			BumpDeviceId = reader.ReadInt32("BumpDeviceId", BumpDeviceId);
            BumpQueueId = reader.ReadInt32("BumpQueueId", BumpQueueId);
            BumpTime = reader.ReadDateTime("BumpTime", BumpTime);
			CompositeOrderItemId = reader.ReadInt32("CompositeOrderItemId", CompositeOrderItemId);
			Description = reader.ReadString("Description", Description);
			FireDeviceId = reader.ReadInt32("FireDeviceId", FireDeviceId);
			FireTime = reader.ReadDateTime("FireTime", FireTime);
			Id = reader.ReadInt32("Id", Id);
			IsComplete = reader.ReadBoolean("IsComplete", IsComplete);
			IsEditing = reader.ReadBoolean("IsEditing", IsEditing);
			IsHeld = reader.ReadBoolean("IsHeld", IsHeld);
			IsRecalled = reader.ReadBoolean("IsRecalled", IsRecalled);
			IsReleased = reader.ReadBoolean("IsReleased", IsReleased);
			ItemId = reader.ReadInt32("ItemId", ItemId);
            KitchenOrderId = reader.ReadInt32("KitchenOrderId", KitchenOrderId);
			Moved = reader.ReadBoolean("Moved", Moved);
			MovedOrderId = reader.ReadInt64("MovedOrderId", MovedOrderId);
			MovedOrderItemId = reader.ReadInt32("MovedOrderItemId", MovedOrderItemId);
			Note = reader.ReadString("Note", Note);
			OrderTime = reader.ReadDateTime("OrderTime", OrderTime);
			OriginalParentId = reader.ReadInt32("OriginalParentId", OriginalParentId);
			Person = reader.ReadSByte("Person", Person);
			Quantity = reader.ReadInt32("Quantity", Quantity);
			SentTime = reader.ReadDateTime("SentTime", SentTime);
			ShowSeatInformation = reader.ReadBoolean("ShowSeatInformation", ShowSeatInformation);
			SortPriority = reader.ReadInt32("SortPriority", SortPriority);
			Voided = reader.ReadBoolean("Voided", Voided);
		    WasEdited = reader.ReadBoolean("WasEdited", WasEdited);

			// The existing Modifiers collection is the fallback when the element is absent.
			Modifiers = reader.ReadObject("Modifiers", Modifiers);
		}

		/// <summary>
		/// Must emit fields in the same order ISerialize.Read consumes them, with Modifiers last.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte(AutoNumber);
			writer.WriteStringNull(AutoNumberPrefix);
			writer.WriteInt32(AutoNumberItemGroupId);
            writer.WriteInt32(BumpDeviceId);
            writer.WriteInt32(BumpQueueId);
			writer.WriteDateTime(BumpTime);
			writer.WriteInt32(CompositeOrderItemId);
			writer.WriteStringNull(Description);
			writer.WriteInt32(FireDeviceId);
			writer.WriteDateTime(FireTime);
			writer.WriteInt32(Id);
			writer.WriteBoolean(IsComplete);
			writer.WriteBoolean(IsEditing);
			writer.WriteBoolean(IsHeld);
			writer.WriteBoolean(IsRecalled);
			writer.WriteBoolean(IsReleased);
			writer.WriteInt32(ItemId);
            writer.WriteInt32(KitchenOrderId);
			writer.WriteBoolean(Moved);
			writer.WriteInt64(MovedOrderId);
			writer.WriteInt32(MovedOrderItemId);
			writer.WriteStringNull(Note);
			writer.WriteDateTime(OrderTime);
            writer.WriteInt32(OriginalParentId);
			writer.WriteSByte(Person);
			writer.WriteInt32(Quantity);
			writer.WriteDateTime(SentTime);
			writer.WriteBoolean(ShowSeatInformation);
			writer.WriteInt32(SortPriority);
			writer.WriteBoolean(Voided);
		    writer.WriteBoolean(WasEdited);

			writer.WriteObject(Modifiers);
		}

		/// <summary>
		/// Element names are literal strings here, so renaming a property does not change the XML;
		/// they must stay identical to the names in the XML Read.
		/// </summary>
		public void Write(IXmlWriter writer)
		{
			writer.WriteByte("AutoNumber", AutoNumber);
			writer.WriteInt32("BumpDeviceId", BumpDeviceId);
            writer.WriteInt32("BumpQueueId", BumpQueueId);
            writer.WriteDateTime("BumpTime", BumpTime);
			writer.WriteInt32("CompositeOrderItemId", CompositeOrderItemId);
			writer.WriteString("Description", Description);
			writer.WriteInt32("FireDeviceId", FireDeviceId);
			writer.WriteDateTime("FireTime", FireTime);
			writer.WriteInt32("Id", Id);
			writer.WriteBoolean("IsComplete", IsComplete);
			writer.WriteBoolean("IsEditing", IsEditing);
			writer.WriteBoolean("IsHeld", IsHeld);
			writer.WriteBoolean("IsRecalled", IsRecalled);
			writer.WriteBoolean("IsReleased", IsReleased);
			writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt32("KitchenOrderId", KitchenOrderId);
			writer.WriteBoolean("Moved", Moved);
			writer.WriteInt64("MovedOrderId", MovedOrderId);
			writer.WriteInt32("MovedOrderItemId", MovedOrderItemId);
			writer.WriteString("Note", Note);
			writer.WriteDateTime("OrderTime", OrderTime);
			writer.WriteInt32("OriginalParentId", OriginalParentId);
			writer.WriteSByte("Person", Person);
			writer.WriteInt32("Quantity", Quantity);
			writer.WriteDateTime("SentTime", SentTime);
			writer.WriteBoolean("ShowSeatInformation", ShowSeatInformation);
			writer.WriteInt32("SortPriority", SortPriority);
			writer.WriteBoolean("Voided", Voided);
		    writer.WriteBoolean("WasEdited", WasEdited);

			writer.WriteObject("Modifiers", Modifiers);
		}
	}
}
