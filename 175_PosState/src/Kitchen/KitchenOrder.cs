/*
 * Holds one kitchen order's state (header fields, its item collection and the send numbers merged
 * into it) and persists all of it in two formats: a positional binary stream through ISerialize
 * and named XML elements through IXmlSerialize. Items come in through AddItem, which raises
 * KitchenOrderItemAdded with a flag saying whether the new item's Id is higher than every Id seen
 * before. The highest Id is kept in _newestOrderItemId and is rebuilt from Items after either
 * Read. Setting SendNumber, including during reads, also records it in MergedSendNumbers, and
 * IsLinkedTo compares those lists between orders with the same OrderId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Syrator.Foundation;
using System.Linq;

using Pos.State.EventArguments;
using Pos.State.Interfaces;

namespace Pos.State.Kitchen
{
	[DebuggerDisplay("OrderId: {OrderId} | KitchenOrderId: {Id}")]
	public class KitchenOrder : IKitchenOrder, ISerialize, IXmlSerialize
	{
	    /// <summary>
	    /// Still read and written in both formats despite being obsolete, so removing it would
	    /// shift every later field in the binary layout.
	    /// </summary>
	    [Obsolete]
	    public int BumpDeviceId { get; set; }

        public int BumpQueueId { get; set; }

		public DateTime BumpTime { get; set; }

		public int DestinationId { get; set; }

		public DateTime? FirstPaidTime { get; set; }

		public DateTime? FutureOrderPickupTime { get; set; }

		public bool HasBalanceAboveZero { get; set; }

        public bool HasSequenceLeftArrow { get; set; }

        /// <summary>
        /// True as soon as one item has no bump time set; an empty Items collection gives false.
        /// </summary>
        public bool HasUnBumpedItems
        {
            get
            {
                foreach (var t in Items)
                {
                    if (!t.IsBumped) return true;
                }

                return false;
            }
        }

	    public int Id { get; set; }

		/// <summary>
		/// An order counts as bumped once BumpTime holds anything other than DateTime.MinValue, its
		/// default value. Clearing a bump means setting it back to MinValue.
		/// </summary>
		public bool IsBumped { get { return BumpTime != DateTime.MinValue; } }

		public bool IsCustomerAssigned { get; set; }

		public bool IsFutureOrder { get; set; }

		public bool IsRecalled { get; set; }

		public bool IsSent { get; set; }

		public bool IsSubsequentSend { get; set; }

		public KitchenOrderItems Items { get; set; }

	    public int KitchenQueueId { get; set; }
        
        public int KitchenQueueIndex { get; set; }

	    public int LaneId { get; set; }

		public DateTime LastRecallTimeWithRecallLastBumpedBehavior { get; set; }

		public int LoadBalanceKitchenViewId { get; set; }

		public DateTime OpenTime { get; set; }

		public long OrderId { get; set; }

		public int OrderNumber { get; set; }

		public bool OrderRushed { get; set; }

        public bool OutOfSequence { get; set; }

        public int OwnerId { get; set; }

		public long PartyId { get; set; }

	    /// <summary>
	    /// Matches the Normal value the constructor assigns.
	    /// </summary>
	    [XmlSerializeDefault("KitchenOrderPriority.Normal")]
        public KitchenOrderPriority Priority { get; set; }

		public DateTime? RushedTime { get; set; }

		private short _sendNumber;
		/// <summary>
		/// Setting the value also merges it into MergedSendNumbers, so that list collects every
		/// nonzero send number this order has had. For example, setting 1, then 2, then 1 again
		/// leaves the list holding 1 and 2.
		/// </summary>
		public short SendNumber
		{
			get
			{
				return _sendNumber;
			}
			set
			{
				_sendNumber = value;
				MergeSendNumber(_sendNumber);
			}
		}

		public DateTime? SentFromRegisterTime { get; set; }

        public DateTime SentTime { get; set; }

        public OrderSource Source { get; set; }

		public decimal Total { get; set; }

		/// <summary>
		/// MergedSendNumbers must exist before any SendNumber assignment, since the setter adds to
		/// it.
		/// </summary>
		public KitchenOrder()
		{
			Items = new KitchenOrderItems();
			MergedSendNumbers = new IdList();
            Priority = KitchenOrderPriority.Normal;
            ManualSortIndex = 0;
            OrderName = string.Empty;
		}

		public ushort ManualSortIndex { get; set; }

	    /// <summary>
	    /// Zero is reserved for "no manual position", so any index from 1 up marks a manual sort.
	    /// </summary>
	    public bool IsManuallyIndexed => ManualSortIndex != 0;

        /// <summary>
        /// Adds the item to Items before raising the event, so handlers already find the item in
        /// the collection.
        /// </summary>
        public void AddItem(KitchenOrderItem kitchenOrderItem)
		{
			Items.AddItem(kitchenOrderItem);

			NotifyKitchenOrderItemAdded(kitchenOrderItem);
		}

		/// <summary>
		/// Linked means the same nonzero OrderId and at least one shared send number. For example,
		/// lists {1, 2} and {2, 3} on the same OrderId give true, while {1} and {3} give false. A
		/// null argument, a zero or differing OrderId, or an empty send list on either side returns
		/// false before any comparison.
		/// </summary>
		public bool IsLinkedTo(IKitchenOrder kitchenOrder)
		{
			if (kitchenOrder == null ||
			    OrderId == 0 || kitchenOrder.OrderId == 0 || OrderId != kitchenOrder.OrderId ||
			    MergedSendNumbers.IsNullOrEmpty() || kitchenOrder.MergedSendNumbers.IsNullOrEmpty())
			{
				return false;
			}

			return MergedSendNumbers.Any(pn => kitchenOrder.MergedSendNumbers.Contains(pn));
		}

		public IdList MergedSendNumbers { get; set; }

	    public string OrderName { get; set; }

        /// <summary>
        /// Zero is ignored and a number already present is not added again, so the list holds no
        /// duplicates.
        /// </summary>
        public void MergeSendNumber(short sendNumber)
		{
			if (sendNumber != 0 && !MergedSendNumbers.Any(x => x.Equals(sendNumber)))
			{
				MergedSendNumbers.Add(sendNumber);
			}
		}

		/// <summary>
		/// Raised after each AddItem; the args carry the item's KitchenOrderId, its Id and the
		/// past-any-before flag.
		/// </summary>
		public event EventHandler<KitcheOrderItemAddedEventArgs> KitchenOrderItemAdded;
		private void NotifyKitchenOrderItemAdded(IKitchenOrderItem kitchenOrderItem)
		{
			if (kitchenOrderItem == null)
			{
				throw new ArgumentNullException("kitchenOrderItem");
			}

			// Example: with a highest Id of 5, adding Id 7 sets the flag and raises the mark to 7,
			// while adding Id 4 or another 5 leaves the flag false. On a fresh order the mark
			// starts at 0, so an item with Id 0 or below never sets the flag.
			var isItemIdPastAnyBefore = false;
			if (kitchenOrderItem.Id > _newestOrderItemId)
			{
				isItemIdPastAnyBefore = true;
				_newestOrderItemId = kitchenOrderItem.Id;
			}
			var kitcheOrderItemAddedEventArgs = new KitcheOrderItemAddedEventArgs(kitchenOrderItem.KitchenOrderId, kitchenOrderItem.Id, isItemIdPastAnyBefore);

			KitchenOrderItemAdded?.Invoke(this, kitcheOrderItemAddedEventArgs);
		}

		/// <summary>
		/// Highest item Id seen so far. AddItem advances it and both Read methods rebuild it; items
		/// added straight to Items do not move it.
		/// </summary>
		private int _newestOrderItemId;

		/// <summary>
		/// Positional binary layout: every field is read in exactly the order Write emits it, with
		/// no names or markers. Any change here must be mirrored in Write, and data written with
		/// the old layout would otherwise be misread.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			BumpDeviceId = reader.ReadInt32();
            BumpQueueId = reader.ReadInt32();
			BumpTime = reader.ReadDateTime();
			DestinationId = reader.ReadInt32();
			FirstPaidTime = reader.ReadDateTimeNull();
			FutureOrderPickupTime = reader.ReadDateTimeNull();
			HasBalanceAboveZero = reader.ReadBoolean();
			IsCustomerAssigned = reader.ReadBoolean();
			IsFutureOrder = reader.ReadBoolean();
			IsRecalled = reader.ReadBoolean();
			IsSubsequentSend = reader.ReadBoolean();
			Items = reader.ReadObject<KitchenOrderItems>();
		    KitchenQueueId = reader.ReadInt32();
		    KitchenQueueIndex = reader.ReadInt32();
		    LaneId = reader.ReadInt32();
			LastRecallTimeWithRecallLastBumpedBehavior = reader.ReadDateTime();
			LoadBalanceKitchenViewId = reader.ReadInt32();
			MergedSendNumbers = reader.ReadObject<IdList>();
			OpenTime = reader.ReadDateTime();
			OrderId = reader.ReadInt64();
            OrderName = reader.ReadStringNull();
			OrderNumber = reader.ReadInt32();
			OrderRushed = reader.ReadBoolean();
			OwnerId = reader.ReadInt32();
			PartyId = reader.ReadInt64();
			// Priority and Source are stored as single bytes, so their enum values must fit in 0
			// to 255.
			Priority = (KitchenOrderPriority)reader.ReadByte();
			RushedTime = reader.ReadDateTimeNull();
			// Comes after MergedSendNumbers so the setter's merge goes into the list just read; if
			// the order were swapped, reading the list would overwrite the merged number.
			SendNumber = reader.ReadInt16();
			IsSent = reader.ReadBoolean();
			SentFromRegisterTime = reader.ReadDateTimeNull();
			SentTime = reader.ReadDateTime();
			Source = (OrderSource)reader.ReadByte();
			Total = reader.ReadDecimal();
		    ManualSortIndex = reader.ReadUInt16();

			
			// Rebuilds the high-water mark so the next AddItem compares against the loaded items;
			// an empty list leaves the previous value in place.
			if (Items.Any())
			{
				_newestOrderItemId = Items.Max(i => i.Id);
			}
		}

        /// <summary>
        /// Each read passes the current value as its fallback, so an element missing from the XML
        /// leaves the field as it was, usually the constructor default. Items is the exception: its
        /// fallback is a new empty KitchenOrderItems rather than the current collection.
        /// </summary>
        public void Read(IXmlReader reader)
        {
            Id = reader.ReadInt32(nameof(Id), Id);
            BumpDeviceId = reader.ReadInt32(nameof(BumpDeviceId), BumpDeviceId);
            BumpQueueId = reader.ReadInt32(nameof(BumpQueueId), BumpQueueId);
            BumpTime = reader.ReadDateTime(nameof(BumpTime), BumpTime);
            DestinationId = reader.ReadInt32(nameof(DestinationId), DestinationId);
            FirstPaidTime = reader.ReadDateTimeNull(nameof(FirstPaidTime), FirstPaidTime);
            FutureOrderPickupTime = reader.ReadDateTimeNull(nameof(FutureOrderPickupTime), FutureOrderPickupTime);
            HasBalanceAboveZero = reader.ReadBoolean(nameof(HasBalanceAboveZero), HasBalanceAboveZero);
            IsCustomerAssigned = reader.ReadBoolean(nameof(IsCustomerAssigned), IsCustomerAssigned);
            IsFutureOrder = reader.ReadBoolean(nameof(IsFutureOrder), IsFutureOrder);
            IsRecalled = reader.ReadBoolean(nameof(IsRecalled), IsRecalled);
            IsSubsequentSend = reader.ReadBoolean(nameof(IsSubsequentSend), IsSubsequentSend);
            Items = reader.ReadObjectList<KitchenOrderItems, KitchenOrderItem>(nameof(Items), "Item", new KitchenOrderItems(), (Syrator.Foundation.XmlReadListOptions)0);
            KitchenQueueId = reader.ReadInt32(nameof(KitchenQueueId), KitchenQueueId);
            KitchenQueueIndex = reader.ReadInt32(nameof(KitchenQueueIndex), KitchenQueueIndex);
            LaneId = reader.ReadInt32(nameof(LaneId), LaneId);
            LastRecallTimeWithRecallLastBumpedBehavior = reader.ReadDateTime(nameof(LastRecallTimeWithRecallLastBumpedBehavior), LastRecallTimeWithRecallLastBumpedBehavior);
            LoadBalanceKitchenViewId = reader.ReadInt32(nameof(LoadBalanceKitchenViewId), LoadBalanceKitchenViewId);
            MergedSendNumbers = reader.ReadObject<IdList>(nameof(MergedSendNumbers), MergedSendNumbers);
            OpenTime = reader.ReadDateTime(nameof(OpenTime), OpenTime);
            OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
            OrderName = reader.ReadString(nameof(OrderName), OrderName);
            OrderNumber = reader.ReadInt32(nameof(OrderNumber), OrderNumber);
            OrderRushed = reader.ReadBoolean(nameof(OrderRushed), OrderRushed);
            OwnerId = reader.ReadInt32(nameof(OwnerId), OwnerId);
            PartyId = reader.ReadInt64(nameof(PartyId), PartyId);
            Priority = (KitchenOrderPriority)reader.ReadByte(nameof(Priority), (byte)Priority);
            RushedTime = reader.ReadDateTimeNull(nameof(RushedTime), RushedTime);
            // As in the binary read, this follows MergedSendNumbers so the setter merges into the
            // list just loaded.
            SendNumber = reader.ReadInt16(nameof(SendNumber), SendNumber);
            IsSent = reader.ReadBoolean(nameof(IsSent), IsSent);
            SentFromRegisterTime = reader.ReadDateTimeNull(nameof(SentFromRegisterTime), SentFromRegisterTime);
            SentTime = reader.ReadDateTime(nameof(SentTime), SentTime);
            // Source goes through ReadEnum here, while the binary form stores it as a byte; the
            // XML Write uses WriteEnum to match.
            Source = reader.ReadEnum(nameof(Source), Source);
            Total = reader.ReadDecimal(nameof(Total), Total);
            ManualSortIndex = reader.ReadUInt16(nameof(ManualSortIndex), ManualSortIndex);


            if (Items.Any())
            {
                _newestOrderItemId = Items.Max(i => i.Id);
            }
        }

        /// <summary>
        /// Returns true when no item has this Id, so a missing item counts as already removed.
        /// Otherwise it removes the first match and returns Remove's result.
        /// </summary>
        public bool RemoveItem(int id)
        {
            var item = Items.Find(x => x.Id == id);

            if (item == null) return true;

            return Items.Remove(item);
        }

        /// <summary>
        /// Must emit fields in the same order ISerialize.Read consumes them, including the obsolete
        /// BumpDeviceId.
        /// </summary>
        void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteInt32(BumpDeviceId);
		    writer.WriteInt32(BumpQueueId);
            writer.WriteDateTime(BumpTime);
			writer.WriteInt32(DestinationId);
			writer.WriteDateTimeNull(FirstPaidTime);
			writer.WriteDateTimeNull(FutureOrderPickupTime);
			writer.WriteBoolean(HasBalanceAboveZero);
			writer.WriteBoolean(IsCustomerAssigned);
			writer.WriteBoolean(IsFutureOrder);
			writer.WriteBoolean(IsRecalled);
			writer.WriteBoolean(IsSubsequentSend);
			writer.WriteObject(Items);
		    writer.WriteInt32(KitchenQueueId);
		    writer.WriteInt32(KitchenQueueIndex);
		    writer.WriteInt32(LaneId);
			writer.WriteDateTime(LastRecallTimeWithRecallLastBumpedBehavior);
			writer.WriteInt32(LoadBalanceKitchenViewId);
			writer.WriteObject(MergedSendNumbers);
			writer.WriteDateTime(OpenTime);
			writer.WriteInt64(OrderId);
            writer.WriteStringNull(OrderName);
			writer.WriteInt32(OrderNumber);
			writer.WriteBoolean(OrderRushed);
			writer.WriteInt32(OwnerId);
			writer.WriteInt64(PartyId);
			writer.WriteByte((byte)Priority);
			writer.WriteDateTimeNull(RushedTime);
			writer.WriteInt16(SendNumber);
			writer.WriteBoolean(IsSent);
			writer.WriteDateTimeNull(SentFromRegisterTime);
			writer.WriteDateTime(SentTime);
			writer.WriteByte((byte)Source);
			writer.WriteDecimal(Total);
		    writer.WriteUInt16(ManualSortIndex);
		}

        /// <summary>
        /// Element names come from nameof, so renaming a property changes its XML element name, and
        /// XML written under the old name no longer maps to it.
        /// </summary>
        public void Write(IXmlWriter writer)
        {
            writer.WriteInt32(nameof(Id), Id);
            writer.WriteInt32(nameof(BumpDeviceId), BumpDeviceId);
            writer.WriteInt32(nameof(BumpQueueId), BumpQueueId);
            writer.WriteDateTime(nameof(BumpTime), BumpTime);
            writer.WriteInt32(nameof(DestinationId), DestinationId);
            writer.WriteDateTimeNull(nameof(FirstPaidTime), FirstPaidTime);
            writer.WriteDateTimeNull(nameof(FutureOrderPickupTime), FutureOrderPickupTime);
            writer.WriteBoolean(nameof(HasBalanceAboveZero), HasBalanceAboveZero);
            writer.WriteBoolean(nameof(IsCustomerAssigned), IsCustomerAssigned);
            writer.WriteBoolean(nameof(IsFutureOrder), IsFutureOrder);
            writer.WriteBoolean(nameof(IsRecalled), IsRecalled);
            writer.WriteBoolean(nameof(IsSubsequentSend), IsSubsequentSend);
            // Items are written as an Items element holding Item children, the names the XML Read
            // expects.
            writer.WriteObjectList(nameof(Items), "Item", Items);
            writer.WriteInt32(nameof(KitchenQueueId), KitchenQueueId);
            writer.WriteInt32(nameof(KitchenQueueIndex), KitchenQueueIndex);
            writer.WriteInt32(nameof(LaneId), LaneId);
            writer.WriteDateTime(nameof(LastRecallTimeWithRecallLastBumpedBehavior), LastRecallTimeWithRecallLastBumpedBehavior);
            writer.WriteInt32(nameof(LoadBalanceKitchenViewId), LoadBalanceKitchenViewId);
            writer.WriteObject(nameof(MergedSendNumbers), MergedSendNumbers);
            writer.WriteDateTime(nameof(OpenTime), OpenTime);
            writer.WriteInt64(nameof(OrderId), OrderId);
            writer.WriteString(nameof(OrderName), OrderName);
            writer.WriteInt32(nameof(OrderNumber), OrderNumber);
            writer.WriteBoolean(nameof(OrderRushed), OrderRushed);
            writer.WriteInt32(nameof(OwnerId), OwnerId);
            writer.WriteInt64(nameof(PartyId), PartyId);
            writer.WriteByte(nameof(Priority), (byte)Priority);
            writer.WriteDateTimeNull(nameof(RushedTime), RushedTime);
            writer.WriteInt16(nameof(SendNumber), SendNumber);
            writer.WriteBoolean(nameof(IsSent), IsSent);
            writer.WriteDateTimeNull(nameof(SentFromRegisterTime), SentFromRegisterTime);
            writer.WriteDateTime(nameof(SentTime), SentTime);
            writer.WriteEnum(nameof(Source), Source);
            writer.WriteDecimal(nameof(Total), Total);
            writer.WriteUInt16(nameof(ManualSortIndex), ManualSortIndex);
        }

	}
}
