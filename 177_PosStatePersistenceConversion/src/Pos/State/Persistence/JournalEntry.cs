/*
 * Keeps one journaled event together with its timestamp, entry id, sequence number and status, and
 * converts it to and from a compact binary stream (ISerialize) and a named-element XML form
 * (IXmlSerialize). Both formats record the event's concrete class as a one-byte type code from 0
 * to 154, with no class for 1, 42 or 43, and each of the four Read and Write methods holds its own
 * copy of that class-to-code table. Binary order is Added, type code, event body, Id, Sequence,
 * Status; XML order is Added, Id, Sequence, Status, type code, event. A code or class outside the
 * table makes any of the four throw InvalidDerivedTypeException.
 */
using System;
using System.Diagnostics;
using Syrator.Foundation;
using Pos.State.Data;
using Pos.State.Events;

namespace Pos.State.Persistence
{
  /// <summary>
  /// The debugger line shows the entry's own Sequence first and then the wrapped event's Source,
  /// Sequence and Type in brackets. The entry's Sequence and the event's Sequence are separate
  /// numbers, so seeing both side by side is how to tell them apart while stepping through journal
  /// code.
  /// </summary>
  [DebuggerDisplay("Seq:{Sequence} [{Event.Source};{Event.Sequence}] {Event.Type} ")]
  public class JournalEntry : ISerialize, IXmlSerialize
  {
    /// <summary>
    /// Element name under which the one-byte type code is stored in the XML form. The XML Read and
    /// Write both look it up through this constant, so the two always agree on the name; changing
    /// its text would stop Read from finding the code in XML already written under the old name.
    /// </summary>
    private const string EventType = "EventType";

    /// <summary>
    /// Timestamp of the entry. It is DateTime.MinValue whenever the constructor received no value,
    /// which WrapEvent always arranges by passing null. Both formats store it first.
    /// </summary>
    public DateTime Added { get; set; }

    /// <summary>
    /// The wrapped event. Serialization chooses its type code from the concrete runtime class, so
    /// the value must be an instance of one of the classes in the Read and Write tables. A null
    /// event passes none of the type tests, so both Write methods reach their final throw.
    /// </summary>
    public EventBase Event { get; set; }

    /// <summary>
    /// Entry identifier, stored as a full 32-bit integer in both formats; WrapEvent sets it to
    /// int.MinValue. In the binary stream it sits after the event body, not beside the timestamp.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The entry's own sequence number, separate from the Sequence member of the wrapped event that
    /// the debugger display also shows. WrapEvent sets it to int.MinValue; like Id it is stored as
    /// a 32-bit integer.
    /// </summary>
    public int Sequence { get; set; }

    /// <summary>
    /// Serialized as a single byte in both formats, so only enum values in 0–255 survive a round
    /// trip unchanged. The binary Read casts the byte straight back to the enum, without checking
    /// that the value is one the enum names.
    /// </summary>
    public JournalEntryStatus Status { get; set; }

    /// <summary>
    /// Leaves every property at its default: Added is DateTime.MinValue, Event is null, Id and
    /// Sequence are 0 and Status is the enum's zero value. An instance in this state is what the
    /// Read methods fill in, field by field, from a stream or XML.
    /// </summary>
    public JournalEntry()
    {
    }

    /// <summary>
    /// The optional added argument defaults to null, which becomes DateTime.MinValue. For example
    /// new JournalEntry(7, evt, 3, status) yields Id 7, Sequence 3 and Added equal to
    /// DateTime.MinValue, not the current time; nothing in this class reads the clock.
    /// </summary>
    public JournalEntry(int id, EventBase evt, int sequence, JournalEntryStatus status, DateTime? added = null)
    {
      Added = added ?? DateTime.MinValue;
      Id = id;
      // evt is stored as given with no null check; a null event only surfaces later, when a Write
      // method finds no matching class and throws.
      Event = evt;
      Sequence = sequence;
      Status = status;
    }

    /// <summary>
    /// Builds an entry that has no real id or sequence yet. int.MinValue marks both values as
    /// unassigned. The entry is created with the given status.
    /// </summary>
    public static JournalEntry WrapEvent(EventBase evt, JournalEntryStatus status)
    {
      // Passing null for added gives Added the value DateTime.MinValue as well, so Added, Id and
      // Sequence all start at their type's minimum value.
      return new JournalEntry(int.MinValue, evt, int.MinValue, status, null);
    }

    /// <summary>
    /// Reads the binary layout in this order: DateTime, one type-code byte, the event body, Int32
    /// Id, Int32 Sequence, one Status byte. It must mirror ISerialize.Write step for step, because
    /// the stream carries no field names; reading one value too many or too few shifts every later
    /// value. As an explicit interface member it is reachable only through an ISerialize reference.
    /// </summary>
    void ISerialize.Read(IReader reader)
    {
      // Added is first in the stream, matching the first WriteDateTime call in Write.
      Added = reader.ReadDateTime();
      // The type byte decides which concrete class ReadObject<T> builds; T is fixed per case, so
      // this byte alone chooses how the following event body is decoded. Example: a byte of 62
      // produces a NewOrderEvent, and the body that follows must be the one Write produced for a
      // NewOrderEvent, or the read goes wrong from this point on.
      switch(reader.ReadByte())
      {
        // Code 0 has a case but 1 does not; a stream carrying a 1 falls to the default branch and
        // throws.
        case 0:
          // The generic argument fixes the static type ReadObject returns; assigning it to Event
          // compiles only because each listed class derives from EventBase.
          Event = reader.ReadObject<AcceptPartyEvent>();
          break;
        // From 2 upward the codes run without gaps except at 42 and 43.
        case 2:
          Event = reader.ReadObject<AddOrderDepositEvent>();
          break;
        case 3:
          Event = reader.ReadObject<AddOrderEvent>();
          break;
        case 4:
          Event = reader.ReadObject<AddOrderToLoyaltyAccountEvent>();
          break;
        case 5:
          Event = reader.ReadObject<AddPartyToWaitListEvent>();
          break;
        case 6:
          Event = reader.ReadObject<AddShiftEvent>();
          break;
        case 7:
          Event = reader.ReadObject<AddSurchargeEvent>();
          break;
        case 8:
          // AdjustPaymentEvent is 8 and ApplyPaymentEvent is 11; the names are close but the codes
          // and classes are distinct, and each must appear with the same number in all four
          // tables.
          Event = reader.ReadObject<AdjustPaymentEvent>();
          break;
        case 9:
          Event = reader.ReadObject<AnswerCallEvent>();
          break;
        // Up to about here the codes follow the alphabetical order of the class names, but only
        // the number is stored. Reordering case lines changes nothing, while changing a number
        // makes streams that already hold the old byte decode as a different class.
        case 10:
          Event = reader.ReadObject<ApplyDiscountEvent>();
          break;
        case 11:
          Event = reader.ReadObject<ApplyPaymentEvent>();
          break;
        case 12:
          Event = reader.ReadObject<ApplyPromotionEvent>();
          break;
        case 13:
          Event = reader.ReadObject<AssignCashDrawerEvent>();
          break;
        case 14:
          Event = reader.ReadObject<AssignCustomerEvent>();
          break;
        case 15:
          Event = reader.ReadObject<AssignDeliveryOrderEvent>();
          break;
        case 16:
          Event = reader.ReadObject<AssignServerEvent>();
          break;
        case 17:
          Event = reader.ReadObject<AssignTableEvent>();
          break;
        case 18:
          Event = reader.ReadObject<AssociateCharityEvent>();
          break;
        case 19:
          Event = reader.ReadObject<BeginRefundEvent>();
          break;
        case 20:
          // BumpItemEvent (20) and UnBumpItemEvent (128) are separate classes with separate codes.
          Event = reader.ReadObject<BumpItemEvent>();
          break;
        case 21:
          Event = reader.ReadObject<BumpOrderEvent>();
          break;
        case 22:
          Event = reader.ReadObject<BusinessDateEvent>();
          break;
        case 23:
          Event = reader.ReadObject<CancelFutureOrderEvent>();
          break;
        case 24:
          Event = reader.ReadObject<CardTransactionProcessedEvent>();
          break;
        case 25:
          Event = reader.ReadObject<CashDrawerPaidInOutEvent>();
          break;
        case 26:
          // ChangeLaneEvent is 26 while ChangedOrderLaneEvent is 153; mixing them up would decode
          // one body as the other class.
          Event = reader.ReadObject<ChangeLaneEvent>();
          break;
        case 27:
          Event = reader.ReadObject<ChangesetPublishedEvent>();
          break;
        case 28:
          Event = reader.ReadObject<CheckoutEvent>();
          break;
        case 29:
          Event = reader.ReadObject<ClearItemNoteEvent>();
          break;
        case 30:
          Event = reader.ReadObject<ClearOrderEvent>();
          break;
        case 31:
          Event = reader.ReadObject<ClearSelectedItemsEvent>();
          break;
        case 32:
          Event = reader.ReadObject<ClearStateEvent>();
          break;
        case 33:
          // ClockInEvent (33) and ClockOutEvent (34) are adjacent codes for different classes.
          Event = reader.ReadObject<ClockInEvent>();
          break;
        case 34:
          Event = reader.ReadObject<ClockOutEvent>();
          break;
        case 35:
          // CloseStationsEvent (35) and OpenStationsEvent (67) pair by name only; their codes are
          // unrelated.
          Event = reader.ReadObject<CloseStationsEvent>();
          break;
        case 36:
          Event = reader.ReadObject<CloseOrderEvent>();
          break;
        case 37:
          Event = reader.ReadObject<CloseTableEvent>();
          break;
        case 38:
          Event = reader.ReadObject<CombineOrdersEvent>();
          break;
        case 39:
          Event = reader.ReadObject<ComboBrokenEvent>();
          break;
        case 40:
          Event = reader.ReadObject<ComboMadeEvent>();
          break;
        case 41:
          Event = reader.ReadObject<ContactPartyEvent>();
          break;
        // Neither 42 nor 43 has a case, so those bytes throw InvalidDerivedTypeException like any
        // other value not listed here.
        case 44:
          Event = reader.ReadObject<DeleteShiftEvent>();
          break;
        case 45:
          Event = reader.ReadObject<EditCheckoutEvent>();
          break;
        case 46:
          Event = reader.ReadObject<ElectronicReceiptEvent>();
          break;
        case 47:
          // EndBreakEvent (47) and StartBreakEvent (122) are far apart in the table.
          Event = reader.ReadObject<EndBreakEvent>();
          break;
        case 48:
          // EODBeginEvent (48) and EODCompleteEvent (49) sit next to each other.
          Event = reader.ReadObject<EODBeginEvent>();
          break;
        case 49:
          Event = reader.ReadObject<EODCompleteEvent>();
          break;
        case 50:
          Event = reader.ReadObject<FireItemEvent>();
          break;
        // AcceptFutureOrderEvent sits at 51, between FireItemEvent and HoldItemsEvent rather than
        // with the other A names; the number is what Write emits for it, and all four tables agree
        // on it.
        case 51:
          Event = reader.ReadObject<AcceptFutureOrderEvent>();
          break;
        case 52:
          Event = reader.ReadObject<HoldItemsEvent>();
          break;
        case 53:
          Event = reader.ReadObject<LaborScheduleChangedEvent>();
          break;
        case 54:
          Event = reader.ReadObject<LoginEvent>();
          break;
        case 55:
          Event = reader.ReadObject<LogoutEvent>();
          break;
        case 56:
          Event = reader.ReadObject<MakeCashDrawerPublicEvent>();
          break;
        case 57:
          Event = reader.ReadObject<ModifyOrderItemEvent>();
          break;
        case 58:
          Event = reader.ReadObject<MoveItemsEvent>();
          break;
        case 59:
          Event = reader.ReadObject<MovePartyEvent>();
          break;
        case 60:
          Event = reader.ReadObject<NameOrderEvent>();
          break;
        case 61:
          Event = reader.ReadObject<NewCustomerEvent>();
          break;
        case 62:
          Event = reader.ReadObject<NewOrderEvent>();
          break;
        case 63:
          Event = reader.ReadObject<NewPartyEvent>();
          break;
        case 64:
          Event = reader.ReadObject<NewTabEvent>();
          break;
        case 65:
          Event = reader.ReadObject<OfflineUpdateEvent>();
          break;
        case 66:
          Event = reader.ReadObject<OpenCashDrawerEvent>();
          break;
        case 67:
          Event = reader.ReadObject<OpenStationsEvent>();
          break;
        case 68:
          Event = reader.ReadObject<OpenTableEvent>();
          break;
        case 69:
          Event = reader.ReadObject<OrderComboEvent>();
          break;
        case 70:
          Event = reader.ReadObject<OrderGiftCardEvent>();
          break;
        case 71:
          // OrderItemEvent (71) and OrderItemsEvent (72) are different classes with different
          // codes; the same holds for OrderModifierEvent (74) and OrderModifiersEvent (75) below.
          Event = reader.ReadObject<OrderItemEvent>();
          break;
        case 72:
          Event = reader.ReadObject<OrderItemsEvent>();
          break;
        case 73:
          Event = reader.ReadObject<OrderItemSplitEvent>();
          break;
        case 74:
          Event = reader.ReadObject<OrderModifierEvent>();
          break;
        case 75:
          Event = reader.ReadObject<OrderModifiersEvent>();
          break;
        case 76:
          // NamePartyEvent has 76, inside the run of Order names rather than next to
          // NameOrderEvent at 60.
          Event = reader.ReadObject<NamePartyEvent>();
          break;
        case 77:
          Event = reader.ReadObject<PaymentAdjustmentsRemovedEvent>();
          break;
        case 78:
          Event = reader.ReadObject<PrintOrderEvent>();
          break;
        case 79:
          Event = reader.ReadObject<ProcessFutureDateOrderEvent>();
          break;
        case 80:
          Event = reader.ReadObject<RecallKitchenOrderEvent>();
          break;
        case 81:
          Event = reader.ReadObject<ReleaseItemsEvent>();
          break;
        case 82:
          Event = reader.ReadObject<RemoveOrderDepositsEvent>();
          break;
        case 83:
          Event = reader.ReadObject<RemoveDiscountsEvent>();
          break;
        case 84:
          Event = reader.ReadObject<RemoveDonationsEvent>();
          break;
        case 85:
          Event = reader.ReadObject<RemoveItemsEvent>();
          break;
        case 86:
          Event = reader.ReadObject<RemovePartyFromWaitListEvent>();
          break;
        case 87:
          Event = reader.ReadObject<RemovePaymentsEvent>();
          break;
        case 88:
          Event = reader.ReadObject<RemovePromotionsEvent>();
          break;
        case 89:
          Event = reader.ReadObject<RemoveSurchargesEvent>();
          break;
        case 90:
          Event = reader.ReadObject<ReopenOrderEvent>();
          break;
        case 91:
          Event = reader.ReadObject<RepeatCombosEvent>();
          break;
        case 92:
          Event = reader.ReadObject<RepeatItemsEvent>();
          break;
        case 93:
          Event = reader.ReadObject<ReplaceItemEvent>();
          break;
        case 94:
          // The four Reroute classes take 94 to 97 in this order; Read and Write list them
          // identically.
          Event = reader.ReadObject<RerouteKitchenDisplayEvent>();
          break;
        case 95:
          Event = reader.ReadObject<RerouteKitchenQueueEvent>();
          break;
        case 96:
          Event = reader.ReadObject<ReroutePrintJobEvent>();
          break;
        case 97:
          Event = reader.ReadObject<ReroutePrinterEvent>();
          break;
        case 98:
          Event = reader.ReadObject<RestartTerminalsEvent>();
          break;
        case 99:
          Event = reader.ReadObject<ReverseOrderDepositEvent>();
          break;
        case 100:
          Event = reader.ReadObject<RunScheduledItemEvent>();
          break;
        case 101:
          Event = reader.ReadObject<RushOrderEvent>();
          break;
        case 102:
          Event = reader.ReadObject<SaveCardToPartyEvent>();
          break;
        case 103:
          Event = reader.ReadObject<SaveTabEvent>();
          break;
        case 104:
          Event = reader.ReadObject<SeatPartyEvent>();
          break;
        case 105:
          // SendOrderEvent (105) and SendOrderItemsEvent (106) are distinct classes, as are
          // SendPartyEvent (107) and SendWithDestinationEvent (110).
          Event = reader.ReadObject<SendOrderEvent>();
          break;
        case 106:
          Event = reader.ReadObject<SendOrderItemsEvent>();
          break;
        case 107:
          Event = reader.ReadObject<SendPartyEvent>();
          break;
        case 108:
          Event = reader.ReadObject<SetPartyContactDataEvent>();
          break;
        case 109:
          // SendReminderEmailEvent is 109, between SetPartyContactDataEvent (108) and
          // SendWithDestinationEvent (110).
          Event = reader.ReadObject<SendReminderEmailEvent>();
          break;
        case 110:
          Event = reader.ReadObject<SendWithDestinationEvent>();
          break;
        case 111:
          Event = reader.ReadObject<SetItemNoteEvent>();
          break;
        case 112:
          Event = reader.ReadObject<SetDeliveryOrderEvent>();
          break;
        case 113:
          Event = reader.ReadObject<SetFutureOrderEvent>();
          break;
        case 114:
          Event = reader.ReadObject<SetFutureOrderParametersEvent>();
          break;
        case 115:
          Event = reader.ReadObject<SetGuestCountEvent>();
          break;
        case 116:
          Event = reader.ReadObject<SetLoginEvent>();
          break;
        case 117:
          Event = reader.ReadObject<SetOrderDestinationEvent>();
          break;
        case 118:
          Event = reader.ReadObject<SetSectionEvent>();
          break;
        case 119:
          Event = reader.ReadObject<SetTaxExemptEvent>();
          break;
        case 120:
          Event = reader.ReadObject<SettingsPublishedEvent>();
          break;
        case 121:
          Event = reader.ReadObject<SplitOrderItemCombinedEvent>();
          break;
        case 122:
          Event = reader.ReadObject<StartBreakEvent>();
          break;
        case 123:
          Event = reader.ReadObject<SubstituteComboComponentEvent>();
          break;
        case 124:
          // StateSynchronizedEvent is 124, after SubstituteComboComponentEvent at 123.
          Event = reader.ReadObject<StateSynchronizedEvent>();
          break;
        case 125:
          Event = reader.ReadObject<TransferItemsEvent>();
          break;
        case 126:
          Event = reader.ReadObject<TransferPartiesEvent>();
          break;
        case 127:
          Event = reader.ReadObject<UnassignCustomerEvent>();
          break;
        case 128:
          Event = reader.ReadObject<UnBumpItemEvent>();
          break;
        case 129:
          Event = reader.ReadObject<UndoCheckoutEvent>();
          break;
        case 130:
          Event = reader.ReadObject<UpdateCallerIdStatusEvent>();
          break;
        case 131:
          Event = reader.ReadObject<UpdateFutureOrderEvent>();
          break;
        case 132:
          Event = reader.ReadObject<UpdateItemAvailabilityEvent>();
          break;
        case 133:
          // UpgradeProgressEvent is 133, between UpdateItemAvailabilityEvent (132) and
          // UpdateShiftEvent (134).
          Event = reader.ReadObject<UpgradeProgressEvent>();
          break;
        case 134:
          Event = reader.ReadObject<UpdateShiftEvent>();
          break;
        case 135:
          Event = reader.ReadObject<UpdateTableStatusEvent>();
          break;
        case 136:
          Event = reader.ReadObject<VoidItemsEvent>();
          break;
        case 137:
          // From 137 on the codes no longer follow the class names alphabetically.
          // UnassignCashDrawerEvent (137) and ReassignCashDrawerEvent (138) pair with
          // AssignCashDrawerEvent at 13.
          Event = reader.ReadObject<UnassignCashDrawerEvent>();
          break;
        case 138:
          Event = reader.ReadObject<ReassignCashDrawerEvent>();
          break;
        case 139:
          Event = reader.ReadObject<ChangeLoadBalanceOverrideEvent>();
          break;
        case 140:
          // ObsoleteEvent keeps code 140 in all four tables, so entries that hold it still read
          // and write like any other.
          Event = reader.ReadObject<ObsoleteEvent>();
          break;
        case 141:
          Event = reader.ReadObject<EditSentItemsEvent>();
          break;
        case 142:
          Event = reader.ReadObject<UpdateGroupLocationNumberEvent>();
          break;
        case 143:
          Event = reader.ReadObject<CancelTransferringPartiesEvent>();
          break;
        case 144:
          Event = reader.ReadObject<OverrideOrderConfirmationDisplayEvent>();
          break;
        case 145:
          Event = reader.ReadObject<RemoveModifiersEvent>();
          break;
        case 146:
          Event = reader.ReadObject<ModifyOrderAdditionalDataEvent>();
          break;
        case 147:
          Event = reader.ReadObject<EmployeeSettingChangedEvent>();
          break;
        case 148:
          Event = reader.ReadObject<TogglePaidExpoSequencingEvent>();
          break;
        case 149:
          // AddPreviousDaysKitchenOrdersEvent is 149 while AddPreviousDaysRegisterOrderEvent is
          // 154; the similar names map to different codes.
          Event = reader.ReadObject<AddPreviousDaysKitchenOrdersEvent>();
          break;
        case 150:
          Event = reader.ReadObject<SkimCashEvent>();
          break;
        case 151:
          Event = reader.ReadObject<RePrintOrderChitEvent>();
          break;
        case 152:
          Event = reader.ReadObject<SaveManualExpoSortOrderEvent>();
          break;
        case 153:
          Event = reader.ReadObject<ChangedOrderLaneEvent>();
          break;
        // 154 is the highest code. One byte leaves 155 to 254 free for further classes; 255 is the
        // value the XML Read passes to ReadByte alongside the EventType name, so leaving it
        // unassigned keeps that value falling to the default branch there.
        case 154:
          Event = reader.ReadObject<AddPreviousDaysRegisterOrderEvent>();
          break;
        // Unlisted codes throw before Id, Sequence and Status are read, so the entry keeps the
        // Added just read from this stream and its earlier values for everything else.
        default:
          throw new InvalidDerivedTypeException();
      }

      // Id and Sequence follow the event body, so ReadObject must consume exactly the bytes that
      // Write's WriteObject produced; otherwise these two integers come from the wrong position.
      Id = reader.ReadInt32();
      Sequence = reader.ReadInt32();
      // The byte is cast to JournalEntryStatus with no range check, so any value from 0 to 255 is
      // accepted, including ones the enum doesn't name.
      Status = (JournalEntryStatus)reader.ReadByte();
    }

    /// <summary>
    /// Mirror of ISerialize.Read: same field order, same class-to-code table. Example: an entry
    /// whose Event is a CheckoutEvent writes Added, then the byte 28, then the CheckoutEvent body,
    /// then Id, Sequence and Status. Adding a class means adding it here and in the three other
    /// tables with one shared number.
    /// </summary>
    void ISerialize.Write(IWriter writer)
    {
      // Written before the type test, so when the test chain throws, the timestamp is already in
      // the writer.
      writer.WriteDateTime(Added);

      // The chain takes the first is test that matches. A class deriving from one tested earlier
      // would get that earlier class's code and read back as the earlier class, so a subclass
      // needs its test placed above its base's. A null Event fails every test and reaches the
      // final throw.
      if(Event is AcceptPartyEvent)
        writer.WriteByte(0);
      else if(Event is AddOrderDepositEvent)
        writer.WriteByte(2);
      else if(Event is AddOrderEvent)
        writer.WriteByte(3);
      else if(Event is AddOrderToLoyaltyAccountEvent)
        writer.WriteByte(4);
      else if(Event is AddPartyToWaitListEvent)
        writer.WriteByte(5);
      else if(Event is AddShiftEvent)
        writer.WriteByte(6);
      else if(Event is AddSurchargeEvent)
        writer.WriteByte(7);
      else if(Event is AdjustPaymentEvent)
        writer.WriteByte(8);
      else if(Event is AnswerCallEvent)
        writer.WriteByte(9);
      else if(Event is ApplyDiscountEvent)
        writer.WriteByte(10);
      else if(Event is ApplyPaymentEvent)
        writer.WriteByte(11);
      else if(Event is ApplyPromotionEvent)
        writer.WriteByte(12);
      else if(Event is AssignCashDrawerEvent)
        writer.WriteByte(13);
      else if(Event is AssignCustomerEvent)
        writer.WriteByte(14);
      else if(Event is AssignDeliveryOrderEvent)
        writer.WriteByte(15);
      else if(Event is AssignServerEvent)
        writer.WriteByte(16);
      else if(Event is AssignTableEvent)
        writer.WriteByte(17);
      else if(Event is AssociateCharityEvent)
        writer.WriteByte(18);
      else if(Event is BeginRefundEvent)
        writer.WriteByte(19);
      else if(Event is BumpItemEvent)
        writer.WriteByte(20);
      else if(Event is BumpOrderEvent)
        writer.WriteByte(21);
      else if(Event is BusinessDateEvent)
        writer.WriteByte(22);
      else if(Event is CancelFutureOrderEvent)
        writer.WriteByte(23);
      else if(Event is CardTransactionProcessedEvent)
        writer.WriteByte(24);
      else if(Event is CashDrawerPaidInOutEvent)
        writer.WriteByte(25);
      else if(Event is ChangeLaneEvent)
        writer.WriteByte(26);
      else if(Event is ChangesetPublishedEvent)
        writer.WriteByte(27);
      else if(Event is CheckoutEvent)
        writer.WriteByte(28);
      else if(Event is ClearItemNoteEvent)
        writer.WriteByte(29);
      else if(Event is ClearOrderEvent)
        writer.WriteByte(30);
      else if(Event is ClearSelectedItemsEvent)
        writer.WriteByte(31);
      else if(Event is ClearStateEvent)
        writer.WriteByte(32);
      else if(Event is ClockInEvent)
        writer.WriteByte(33);
      else if(Event is ClockOutEvent)
        writer.WriteByte(34);
      else if(Event is CloseStationsEvent)
        writer.WriteByte(35);
      else if(Event is CloseOrderEvent)
        writer.WriteByte(36);
      else if(Event is CloseTableEvent)
        writer.WriteByte(37);
      else if(Event is CombineOrdersEvent)
        writer.WriteByte(38);
      else if(Event is ComboBrokenEvent)
        writer.WriteByte(39);
      else if(Event is ComboMadeEvent)
        writer.WriteByte(40);
      else if(Event is ContactPartyEvent)
        writer.WriteByte(41);
      else if(Event is DeleteShiftEvent)
        writer.WriteByte(44);
      else if(Event is EditCheckoutEvent)
        writer.WriteByte(45);
      else if(Event is ElectronicReceiptEvent)
        writer.WriteByte(46);
      else if(Event is EndBreakEvent)
        writer.WriteByte(47);
      else if(Event is EODBeginEvent)
        writer.WriteByte(48);
      else if(Event is EODCompleteEvent)
        writer.WriteByte(49);
      else if(Event is FireItemEvent)
        writer.WriteByte(50);
      else if(Event is AcceptFutureOrderEvent)
        writer.WriteByte(51);
      else if(Event is HoldItemsEvent)
        writer.WriteByte(52);
      else if(Event is LaborScheduleChangedEvent)
        writer.WriteByte(53);
      else if(Event is LoginEvent)
        writer.WriteByte(54);
      else if(Event is LogoutEvent)
        writer.WriteByte(55);
      else if(Event is MakeCashDrawerPublicEvent)
        writer.WriteByte(56);
      else if(Event is ModifyOrderItemEvent)
        writer.WriteByte(57);
      else if(Event is MoveItemsEvent)
        writer.WriteByte(58);
      else if(Event is MovePartyEvent)
        writer.WriteByte(59);
      else if(Event is NameOrderEvent)
        writer.WriteByte(60);
      else if(Event is NewCustomerEvent)
        writer.WriteByte(61);
      else if(Event is NewOrderEvent)
        writer.WriteByte(62);
      else if(Event is NewPartyEvent)
        writer.WriteByte(63);
      else if(Event is NewTabEvent)
        writer.WriteByte(64);
      else if(Event is OfflineUpdateEvent)
        writer.WriteByte(65);
      else if(Event is OpenCashDrawerEvent)
        writer.WriteByte(66);
      else if(Event is OpenStationsEvent)
        writer.WriteByte(67);
      else if(Event is OpenTableEvent)
        writer.WriteByte(68);
      else if(Event is OrderComboEvent)
        writer.WriteByte(69);
      else if(Event is OrderGiftCardEvent)
        writer.WriteByte(70);
      else if(Event is OrderItemEvent)
        writer.WriteByte(71);
      else if(Event is OrderItemsEvent)
        writer.WriteByte(72);
      else if(Event is OrderItemSplitEvent)
        writer.WriteByte(73);
      else if(Event is OrderModifierEvent)
        writer.WriteByte(74);
      else if(Event is OrderModifiersEvent)
        writer.WriteByte(75);
      else if(Event is NamePartyEvent)
        writer.WriteByte(76);
      else if(Event is PaymentAdjustmentsRemovedEvent)
        writer.WriteByte(77);
      else if(Event is PrintOrderEvent)
        writer.WriteByte(78);
      else if(Event is ProcessFutureDateOrderEvent)
        writer.WriteByte(79);
      else if(Event is RecallKitchenOrderEvent)
        writer.WriteByte(80);
      else if(Event is ReleaseItemsEvent)
        writer.WriteByte(81);
      else if(Event is RemoveOrderDepositsEvent)
        writer.WriteByte(82);
      else if(Event is RemoveDiscountsEvent)
        writer.WriteByte(83);
      else if(Event is RemoveDonationsEvent)
        writer.WriteByte(84);
      else if(Event is RemoveItemsEvent)
        writer.WriteByte(85);
      else if(Event is RemovePartyFromWaitListEvent)
        writer.WriteByte(86);
      else if(Event is RemovePaymentsEvent)
        writer.WriteByte(87);
      else if(Event is RemovePromotionsEvent)
        writer.WriteByte(88);
      else if(Event is RemoveSurchargesEvent)
        writer.WriteByte(89);
      else if(Event is ReopenOrderEvent)
        writer.WriteByte(90);
      else if(Event is RepeatCombosEvent)
        writer.WriteByte(91);
      else if(Event is RepeatItemsEvent)
        writer.WriteByte(92);
      else if(Event is ReplaceItemEvent)
        writer.WriteByte(93);
      else if(Event is RerouteKitchenDisplayEvent)
        writer.WriteByte(94);
      else if(Event is RerouteKitchenQueueEvent)
        writer.WriteByte(95);
      else if(Event is ReroutePrintJobEvent)
        writer.WriteByte(96);
      else if(Event is ReroutePrinterEvent)
        writer.WriteByte(97);
      else if(Event is RestartTerminalsEvent)
        writer.WriteByte(98);
      else if(Event is ReverseOrderDepositEvent)
        writer.WriteByte(99);
      else if(Event is RunScheduledItemEvent)
        writer.WriteByte(100);
      else if(Event is RushOrderEvent)
        writer.WriteByte(101);
      else if(Event is SaveCardToPartyEvent)
        writer.WriteByte(102);
      else if(Event is SaveTabEvent)
        writer.WriteByte(103);
      else if(Event is SeatPartyEvent)
        writer.WriteByte(104);
      else if(Event is SendOrderEvent)
        writer.WriteByte(105);
      else if(Event is SendOrderItemsEvent)
        writer.WriteByte(106);
      else if(Event is SendPartyEvent)
        writer.WriteByte(107);
      else if(Event is SetPartyContactDataEvent)
        writer.WriteByte(108);
      else if(Event is SendReminderEmailEvent)
        writer.WriteByte(109);
      else if(Event is SendWithDestinationEvent)
        writer.WriteByte(110);
      else if(Event is SetItemNoteEvent)
        writer.WriteByte(111);
      else if(Event is SetDeliveryOrderEvent)
        writer.WriteByte(112);
      else if(Event is SetFutureOrderEvent)
        writer.WriteByte(113);
      else if(Event is SetFutureOrderParametersEvent)
        writer.WriteByte(114);
      else if(Event is SetGuestCountEvent)
        writer.WriteByte(115);
      else if(Event is SetLoginEvent)
        writer.WriteByte(116);
      else if(Event is SetOrderDestinationEvent)
        writer.WriteByte(117);
      else if(Event is SetSectionEvent)
        writer.WriteByte(118);
      else if(Event is SetTaxExemptEvent)
        writer.WriteByte(119);
      else if(Event is SettingsPublishedEvent)
        writer.WriteByte(120);
      else if(Event is SplitOrderItemCombinedEvent)
        writer.WriteByte(121);
      else if(Event is StartBreakEvent)
        writer.WriteByte(122);
      else if(Event is SubstituteComboComponentEvent)
        writer.WriteByte(123);
      else if(Event is StateSynchronizedEvent)
        writer.WriteByte(124);
      else if(Event is TransferItemsEvent)
        writer.WriteByte(125);
      else if(Event is TransferPartiesEvent)
        writer.WriteByte(126);
      else if(Event is UnassignCustomerEvent)
        writer.WriteByte(127);
      else if(Event is UnBumpItemEvent)
        writer.WriteByte(128);
      else if(Event is UndoCheckoutEvent)
        writer.WriteByte(129);
      else if(Event is UpdateCallerIdStatusEvent)
        writer.WriteByte(130);
      else if(Event is UpdateFutureOrderEvent)
        writer.WriteByte(131);
      else if(Event is UpdateItemAvailabilityEvent)
        writer.WriteByte(132);
      else if(Event is UpgradeProgressEvent)
        writer.WriteByte(133);
      else if(Event is UpdateShiftEvent)
        writer.WriteByte(134);
      else if(Event is UpdateTableStatusEvent)
        writer.WriteByte(135);
      else if(Event is VoidItemsEvent)
        writer.WriteByte(136);
      else if(Event is UnassignCashDrawerEvent)
        writer.WriteByte(137);
      else if(Event is ReassignCashDrawerEvent)
        writer.WriteByte(138);
      else if(Event is ChangeLoadBalanceOverrideEvent)
        writer.WriteByte(139);
      else if(Event is ObsoleteEvent)
        writer.WriteByte(140);
      else if(Event is EditSentItemsEvent)
        writer.WriteByte(141);
      else if(Event is UpdateGroupLocationNumberEvent)
        writer.WriteByte(142);
      else if(Event is CancelTransferringPartiesEvent)
        writer.WriteByte(143);
      else if(Event is OverrideOrderConfirmationDisplayEvent)
        writer.WriteByte(144);
      else if(Event is RemoveModifiersEvent)
        writer.WriteByte(145);
      else if (Event is ModifyOrderAdditionalDataEvent)
        writer.WriteByte(146);
      else if (Event is EmployeeSettingChangedEvent)
        writer.WriteByte(147);
      else if (Event is TogglePaidExpoSequencingEvent)
        writer.WriteByte(148);
      else if (Event is AddPreviousDaysKitchenOrdersEvent)
        writer.WriteByte(149);
      else if (Event is SkimCashEvent)
        writer.WriteByte(150);
      else if (Event is RePrintOrderChitEvent)
        writer.WriteByte(151);
      else if (Event is SaveManualExpoSortOrderEvent)
        writer.WriteByte(152);
      else if (Event is ChangedOrderLaneEvent)
        writer.WriteByte(153);
      else if (Event is AddPreviousDaysRegisterOrderEvent)
        writer.WriteByte(154);
      else
        throw new InvalidDerivedTypeException();

      // The cast requires the event class to implement ISerialize; one that doesn't raises
      // InvalidCastException here, after its type code has already been written.
      writer.WriteObject((ISerialize) Event);
      // Id and Sequence go out as full 32-bit integers, so the int.MinValue that WrapEvent sets is
      // stored and read back unchanged.
      writer.WriteInt32(Id);
      writer.WriteInt32(Sequence);
      // Status is narrowed to one byte, matching the single ReadByte that Read casts back to the
      // enum.
      writer.WriteByte((byte) Status);
    }

    /// <summary>
    /// XML counterpart of the binary Read. Scalars are read first and the event last, matching the
    /// element order the XML Write emits. Unlike the binary Read, each call passes the property's
    /// current value along with the element name, and the method is public, so it can be called
    /// without going through the interface.
    /// </summary>
    public void Read(IXmlReader reader)
    {
      // Added, Id, Sequence and Status are looked up by element name, each request carrying the
      // property's present value.
      Added = reader.ReadDateTime("Added", Added);
      Id = reader.ReadInt32("Id", Id);
      Sequence = reader.ReadInt32("Sequence", Sequence);
      // ReadEnum receives the current Status with the element name, while the XML Write stores
      // Status through WriteByte as its numeric value.
      Status = reader.ReadEnum("Status", Status);
      // The type code is read before the event because the case chooses the static type handed to
      // ReadObject. The 255 passed here matches no case, so whenever the reader returns it the
      // default branch throws.
      switch(reader.ReadByte(EventType, 255))
      {
        case 0:
          // The current Event is cast to this case's class before being handed to ReadObject. A
          // null Event casts to null without error, but an Event of any other class throws
          // InvalidCastException here, so on a reused entry Event must be null or already of the
          // class the code names.
          Event = reader.ReadObject("Event", (AcceptPartyEvent)Event);
          break;
        case 2:
          // Code 2 follows 0 directly, as in the binary table; a 1 reaches the default branch.
          Event = reader.ReadObject("Event", (AddOrderDepositEvent)Event);
          break;
        case 3:
          Event = reader.ReadObject("Event", (AddOrderEvent)Event);
          break;
        case 4:
          Event = reader.ReadObject("Event", (AddOrderToLoyaltyAccountEvent)Event);
          break;
        case 5:
          Event = reader.ReadObject("Event", (AddPartyToWaitListEvent)Event);
          break;
        case 6:
          Event = reader.ReadObject("Event", (AddShiftEvent)Event);
          break;
        case 7:
          Event = reader.ReadObject("Event", (AddSurchargeEvent)Event);
          break;
        case 8:
          Event = reader.ReadObject("Event", (AdjustPaymentEvent)Event);
          break;
        case 9:
          Event = reader.ReadObject("Event", (AnswerCallEvent)Event);
          break;
        case 10:
          Event = reader.ReadObject("Event", (ApplyDiscountEvent)Event);
          break;
        case 11:
          Event = reader.ReadObject("Event", (ApplyPaymentEvent)Event);
          break;
        case 12:
          Event = reader.ReadObject("Event", (ApplyPromotionEvent)Event);
          break;
        case 13:
          Event = reader.ReadObject("Event", (AssignCashDrawerEvent)Event);
          break;
        case 14:
          Event = reader.ReadObject("Event", (AssignCustomerEvent)Event);
          break;
        case 15:
          Event = reader.ReadObject("Event", (AssignDeliveryOrderEvent)Event);
          break;
        case 16:
          Event = reader.ReadObject("Event", (AssignServerEvent)Event);
          break;
        case 17:
          Event = reader.ReadObject("Event", (AssignTableEvent)Event);
          break;
        case 18:
          Event = reader.ReadObject("Event", (AssociateCharityEvent)Event);
          break;
        case 19:
          Event = reader.ReadObject("Event", (BeginRefundEvent)Event);
          break;
        case 20:
          Event = reader.ReadObject("Event", (BumpItemEvent)Event);
          break;
        case 21:
          Event = reader.ReadObject("Event", (BumpOrderEvent)Event);
          break;
        case 22:
          Event = reader.ReadObject("Event", (BusinessDateEvent)Event);
          break;
        case 23:
          Event = reader.ReadObject("Event", (CancelFutureOrderEvent)Event);
          break;
        case 24:
          Event = reader.ReadObject("Event", (CardTransactionProcessedEvent)Event);
          break;
        case 25:
          Event = reader.ReadObject("Event", (CashDrawerPaidInOutEvent)Event);
          break;
        case 26:
          Event = reader.ReadObject("Event", (ChangeLaneEvent)Event);
          break;
        case 27:
          Event = reader.ReadObject("Event", (ChangesetPublishedEvent)Event);
          break;
        case 28:
          Event = reader.ReadObject("Event", (CheckoutEvent)Event);
          break;
        case 29:
          Event = reader.ReadObject("Event", (ClearItemNoteEvent)Event);
          break;
        case 30:
          Event = reader.ReadObject("Event", (ClearOrderEvent)Event);
          break;
        case 31:
          Event = reader.ReadObject("Event", (ClearSelectedItemsEvent)Event);
          break;
        case 32:
          Event = reader.ReadObject("Event", (ClearStateEvent)Event);
          break;
        case 33:
          Event = reader.ReadObject("Event", (ClockInEvent)Event);
          break;
        case 34:
          Event = reader.ReadObject("Event", (ClockOutEvent)Event);
          break;
        case 35:
          Event = reader.ReadObject("Event", (CloseStationsEvent)Event);
          break;
        case 36:
          Event = reader.ReadObject("Event", (CloseOrderEvent)Event);
          break;
        case 37:
          Event = reader.ReadObject("Event", (CloseTableEvent)Event);
          break;
        case 38:
          Event = reader.ReadObject("Event", (CombineOrdersEvent)Event);
          break;
        case 39:
          Event = reader.ReadObject("Event", (ComboBrokenEvent)Event);
          break;
        case 40:
          Event = reader.ReadObject("Event", (ComboMadeEvent)Event);
          break;
        case 41:
          Event = reader.ReadObject("Event", (ContactPartyEvent)Event);
          break;
        // As in the binary Read, 42 and 43 have no case and end in the default branch.
        case 44:
          Event = reader.ReadObject("Event", (DeleteShiftEvent)Event);
          break;
        case 45:
          Event = reader.ReadObject("Event", (EditCheckoutEvent)Event);
          break;
        case 46:
          Event = reader.ReadObject("Event", (ElectronicReceiptEvent)Event);
          break;
        case 47:
          Event = reader.ReadObject("Event", (EndBreakEvent)Event);
          break;
        case 48:
          Event = reader.ReadObject("Event", (EODBeginEvent)Event);
          break;
        case 49:
          Event = reader.ReadObject("Event", (EODCompleteEvent)Event);
          break;
        case 50:
          Event = reader.ReadObject("Event", (FireItemEvent)Event);
          break;
        case 51:
          // AcceptFutureOrderEvent is 51 here too; each of the four tables must keep this number
          // for it.
          Event = reader.ReadObject("Event", (AcceptFutureOrderEvent)Event);
          break;
        case 52:
          Event = reader.ReadObject("Event", (HoldItemsEvent)Event);
          break;
        case 53:
          Event = reader.ReadObject("Event", (LaborScheduleChangedEvent)Event);
          break;
        case 54:
          Event = reader.ReadObject("Event", (LoginEvent)Event);
          break;
        case 55:
          Event = reader.ReadObject("Event", (LogoutEvent)Event);
          break;
        case 56:
          Event = reader.ReadObject("Event", (MakeCashDrawerPublicEvent)Event);
          break;
        case 57:
          Event = reader.ReadObject("Event", (ModifyOrderItemEvent)Event);
          break;
        case 58:
          Event = reader.ReadObject("Event", (MoveItemsEvent)Event);
          break;
        case 59:
          Event = reader.ReadObject("Event", (MovePartyEvent)Event);
          break;
        case 60:
          Event = reader.ReadObject("Event", (NameOrderEvent)Event);
          break;
        case 61:
          Event = reader.ReadObject("Event", (NewCustomerEvent)Event);
          break;
        case 62:
          Event = reader.ReadObject("Event", (NewOrderEvent)Event);
          break;
        case 63:
          Event = reader.ReadObject("Event", (NewPartyEvent)Event);
          break;
        case 64:
          Event = reader.ReadObject("Event", (NewTabEvent)Event);
          break;
        case 65:
          Event = reader.ReadObject("Event", (OfflineUpdateEvent)Event);
          break;
        case 66:
          Event = reader.ReadObject("Event", (OpenCashDrawerEvent)Event);
          break;
        case 67:
          Event = reader.ReadObject("Event", (OpenStationsEvent)Event);
          break;
        case 68:
          Event = reader.ReadObject("Event", (OpenTableEvent)Event);
          break;
        case 69:
          Event = reader.ReadObject("Event", (OrderComboEvent)Event);
          break;
        case 70:
          Event = reader.ReadObject("Event", (OrderGiftCardEvent)Event);
          break;
        case 71:
          // OrderItemEvent (71) and OrderItemsEvent (72) again map to separate classes; each cast
          // names the class for its own code.
          Event = reader.ReadObject("Event", (OrderItemEvent)Event);
          break;
        case 72:
          Event = reader.ReadObject("Event", (OrderItemsEvent)Event);
          break;
        case 73:
          Event = reader.ReadObject("Event", (OrderItemSplitEvent)Event);
          break;
        case 74:
          Event = reader.ReadObject("Event", (OrderModifierEvent)Event);
          break;
        case 75:
          Event = reader.ReadObject("Event", (OrderModifiersEvent)Event);
          break;
        case 76:
          Event = reader.ReadObject("Event", (NamePartyEvent)Event);
          break;
        case 77:
          Event = reader.ReadObject("Event", (PaymentAdjustmentsRemovedEvent)Event);
          break;
        case 78:
          Event = reader.ReadObject("Event", (PrintOrderEvent)Event);
          break;
        case 79:
          Event = reader.ReadObject("Event", (ProcessFutureDateOrderEvent)Event);
          break;
        case 80:
          Event = reader.ReadObject("Event", (RecallKitchenOrderEvent)Event);
          break;
        case 81:
          Event = reader.ReadObject("Event", (ReleaseItemsEvent)Event);
          break;
        case 82:
          Event = reader.ReadObject("Event", (RemoveOrderDepositsEvent)Event);
          break;
        case 83:
          Event = reader.ReadObject("Event", (RemoveDiscountsEvent)Event);
          break;
        case 84:
          Event = reader.ReadObject("Event", (RemoveDonationsEvent)Event);
          break;
        case 85:
          Event = reader.ReadObject("Event", (RemoveItemsEvent)Event);
          break;
        case 86:
          Event = reader.ReadObject("Event", (RemovePartyFromWaitListEvent)Event);
          break;
        case 87:
          Event = reader.ReadObject("Event", (RemovePaymentsEvent)Event);
          break;
        case 88:
          Event = reader.ReadObject("Event", (RemovePromotionsEvent)Event);
          break;
        case 89:
          Event = reader.ReadObject("Event", (RemoveSurchargesEvent)Event);
          break;
        case 90:
          Event = reader.ReadObject("Event", (ReopenOrderEvent)Event);
          break;
        case 91:
          Event = reader.ReadObject("Event", (RepeatCombosEvent)Event);
          break;
        case 92:
          Event = reader.ReadObject("Event", (RepeatItemsEvent)Event);
          break;
        case 93:
          Event = reader.ReadObject("Event", (ReplaceItemEvent)Event);
          break;
        case 94:
          Event = reader.ReadObject("Event", (RerouteKitchenDisplayEvent)Event);
          break;
        case 95:
          Event = reader.ReadObject("Event", (RerouteKitchenQueueEvent)Event);
          break;
        case 96:
          Event = reader.ReadObject("Event", (ReroutePrintJobEvent)Event);
          break;
        case 97:
          Event = reader.ReadObject("Event", (ReroutePrinterEvent)Event);
          break;
        case 98:
          Event = reader.ReadObject("Event", (RestartTerminalsEvent)Event);
          break;
        case 99:
          Event = reader.ReadObject("Event", (ReverseOrderDepositEvent)Event);
          break;
        case 100:
          Event = reader.ReadObject("Event", (RunScheduledItemEvent)Event);
          break;
        case 101:
          Event = reader.ReadObject("Event", (RushOrderEvent)Event);
          break;
        case 102:
          Event = reader.ReadObject("Event", (SaveCardToPartyEvent)Event);
          break;
        case 103:
          Event = reader.ReadObject("Event", (SaveTabEvent)Event);
          break;
        case 104:
          Event = reader.ReadObject("Event", (SeatPartyEvent)Event);
          break;
        case 105:
          Event = reader.ReadObject("Event", (SendOrderEvent)Event);
          break;
        case 106:
          Event = reader.ReadObject("Event", (SendOrderItemsEvent)Event);
          break;
        case 107:
          Event = reader.ReadObject("Event", (SendPartyEvent)Event);
          break;
        case 108:
          Event = reader.ReadObject("Event", (SetPartyContactDataEvent)Event);
          break;
        case 109:
          Event = reader.ReadObject("Event", (SendReminderEmailEvent)Event);
          break;
        case 110:
          // Each case pairs the code with the same class as the binary Read;
          // SendWithDestinationEvent is 110 in both.
          Event = reader.ReadObject("Event", (SendWithDestinationEvent)Event);
          break;
        case 111:
          Event = reader.ReadObject("Event", (SetItemNoteEvent)Event);
          break;
        case 112:
          Event = reader.ReadObject("Event", (SetDeliveryOrderEvent)Event);
          break;
        case 113:
          Event = reader.ReadObject("Event", (SetFutureOrderEvent)Event);
          break;
        case 114:
          Event = reader.ReadObject("Event", (SetFutureOrderParametersEvent)Event);
          break;
        case 115:
          Event = reader.ReadObject("Event", (SetGuestCountEvent)Event);
          break;
        case 116:
          Event = reader.ReadObject("Event", (SetLoginEvent)Event);
          break;
        case 117:
          Event = reader.ReadObject("Event", (SetOrderDestinationEvent)Event);
          break;
        case 118:
          Event = reader.ReadObject("Event", (SetSectionEvent)Event);
          break;
        case 119:
          Event = reader.ReadObject("Event", (SetTaxExemptEvent)Event);
          break;
        case 120:
          Event = reader.ReadObject("Event", (SettingsPublishedEvent)Event);
          break;
        case 121:
          Event = reader.ReadObject("Event", (SplitOrderItemCombinedEvent)Event);
          break;
        case 122:
          Event = reader.ReadObject("Event", (StartBreakEvent)Event);
          break;
        case 123:
          Event = reader.ReadObject("Event", (SubstituteComboComponentEvent)Event);
          break;
        case 124:
          Event = reader.ReadObject("Event", (StateSynchronizedEvent)Event);
          break;
        case 125:
          Event = reader.ReadObject("Event", (TransferItemsEvent)Event);
          break;
        case 126:
          Event = reader.ReadObject("Event", (TransferPartiesEvent)Event);
          break;
        case 127:
          Event = reader.ReadObject("Event", (UnassignCustomerEvent)Event);
          break;
        case 128:
          Event = reader.ReadObject("Event", (UnBumpItemEvent)Event);
          break;
        case 129:
          Event = reader.ReadObject("Event", (UndoCheckoutEvent)Event);
          break;
        case 130:
          Event = reader.ReadObject("Event", (UpdateCallerIdStatusEvent)Event);
          break;
        case 131:
          Event = reader.ReadObject("Event", (UpdateFutureOrderEvent)Event);
          break;
        case 132:
          Event = reader.ReadObject("Event", (UpdateItemAvailabilityEvent)Event);
          break;
        case 133:
          Event = reader.ReadObject("Event", (UpgradeProgressEvent)Event);
          break;
        case 134:
          Event = reader.ReadObject("Event", (UpdateShiftEvent)Event);
          break;
        case 135:
          Event = reader.ReadObject("Event", (UpdateTableStatusEvent)Event);
          break;
        case 136:
          Event = reader.ReadObject("Event", (VoidItemsEvent)Event);
          break;
        case 137:
          Event = reader.ReadObject("Event", (UnassignCashDrawerEvent)Event);
          break;
        case 138:
          Event = reader.ReadObject("Event", (ReassignCashDrawerEvent)Event);
          break;
        case 139:
          Event = reader.ReadObject("Event", (ChangeLoadBalanceOverrideEvent)Event);
          break;
        case 140:
          // ObsoleteEvent is read at 140 like any other class.
          Event = reader.ReadObject("Event", (ObsoleteEvent)Event);
          break;
        case 141:
          Event = reader.ReadObject("Event", (EditSentItemsEvent)Event);
          break;
        case 142:
          Event = reader.ReadObject("Event", (UpdateGroupLocationNumberEvent)Event);
          break;
        case 143:
          Event = reader.ReadObject("Event", (CancelTransferringPartiesEvent)Event);
          break;
        case 144:
          Event = reader.ReadObject("Event", (OverrideOrderConfirmationDisplayEvent)Event);
          break;
        case 145:
          Event = reader.ReadObject("Event", (RemoveModifiersEvent)Event);
          break;
        case 146:
          Event = reader.ReadObject("Event", (ModifyOrderAdditionalDataEvent)Event);
          break;
        case 147:
          Event = reader.ReadObject("Event", (EmployeeSettingChangedEvent)Event);
          break;
        case 148:
          Event = reader.ReadObject("Event", (TogglePaidExpoSequencingEvent)Event);
          break;
        case 149:
          Event = reader.ReadObject("Event", (AddPreviousDaysKitchenOrdersEvent)Event);
          break;
        case 150:
          Event = reader.ReadObject("Event", (SkimCashEvent)Event);
          break;
        case 151:
          Event = reader.ReadObject("Event", (RePrintOrderChitEvent)Event);
          break;
        case 152:
          Event = reader.ReadObject("Event", (SaveManualExpoSortOrderEvent)Event);
          break;
        case 153:
          Event = reader.ReadObject("Event", (ChangedOrderLaneEvent)Event);
          break;
        case 154:
          // 154 is the highest code read here, matching the binary table.
          Event = reader.ReadObject("Event", (AddPreviousDaysRegisterOrderEvent)Event);
          break;
        // Added, Id, Sequence and Status have already been replaced from the XML before this
        // throw, so the entry is left holding the new scalars with its previous Event.
        default:
          throw new InvalidDerivedTypeException();
      }
    }

    /// <summary>
    /// Writes Added, Id, Sequence and Status, then, in one branch per class, the EventType code
    /// followed by the event under the element name Event. Example: for an OpenTableEvent the
    /// matching branch writes EventType 68 and then the event.
    /// </summary>
    public void Write(IXmlWriter writer)
    {
      // The four scalars go out before any type test, so an Event the chain doesn't recognise
      // still leaves them in the writer when the final throw happens.
      writer.WriteDateTime("Added", Added);
      writer.WriteInt32("Id", Id);
      writer.WriteInt32("Sequence", Sequence);
      // Status is written as its numeric byte value; the XML Read takes it back through ReadEnum.
      writer.WriteByte("Status", (byte)Status);
      // First match wins, as in the binary Write, so a subclass needs its test above its base's. A
      // null Event fails every test. Each branch casts to the class it just tested, so the cast
      // can't fail; it only fixes the static type WriteObject is called with.
      if(Event is AcceptPartyEvent)
      {
        // The code goes out before the event, the same order Read needs, because Read picks the
        // class from the code first.
        writer.WriteByte(EventType, 0);
        writer.WriteObject("Event", (AcceptPartyEvent)Event);
      }
      else if(Event is AddOrderDepositEvent)
      {
        // Code 2 follows 0, matching both Read tables; no branch writes 1.
        writer.WriteByte(EventType, 2);
        writer.WriteObject("Event", (AddOrderDepositEvent)Event);
      }
      else if(Event is AddOrderEvent)
      {
        writer.WriteByte(EventType, 3);
        writer.WriteObject("Event", (AddOrderEvent)Event);
      }
      else if(Event is AddOrderToLoyaltyAccountEvent)
      {
        writer.WriteByte(EventType, 4);
        writer.WriteObject("Event", (AddOrderToLoyaltyAccountEvent)Event);
      }
      else if(Event is AddPartyToWaitListEvent)
      {
        writer.WriteByte(EventType, 5);
        writer.WriteObject("Event", (AddPartyToWaitListEvent)Event);
      }
      else if(Event is AddShiftEvent)
      {
        writer.WriteByte(EventType, 6);
        writer.WriteObject("Event", (AddShiftEvent)Event);
      }
      else if(Event is AddSurchargeEvent)
      {
        writer.WriteByte(EventType, 7);
        writer.WriteObject("Event", (AddSurchargeEvent)Event);
      }
      else if(Event is AdjustPaymentEvent)
      {
        writer.WriteByte(EventType, 8);
        writer.WriteObject("Event", (AdjustPaymentEvent)Event);
      }
      else if(Event is AnswerCallEvent)
      {
        writer.WriteByte(EventType, 9);
        writer.WriteObject("Event", (AnswerCallEvent)Event);
      }
      else if(Event is ApplyDiscountEvent)
      {
        writer.WriteByte(EventType, 10);
        writer.WriteObject("Event", (ApplyDiscountEvent)Event);
      }
      else if(Event is ApplyPaymentEvent)
      {
        writer.WriteByte(EventType, 11);
        writer.WriteObject("Event", (ApplyPaymentEvent)Event);
      }
      else if(Event is ApplyPromotionEvent)
      {
        writer.WriteByte(EventType, 12);
        writer.WriteObject("Event", (ApplyPromotionEvent)Event);
      }
      else if(Event is AssignCashDrawerEvent)
      {
        writer.WriteByte(EventType, 13);
        writer.WriteObject("Event", (AssignCashDrawerEvent)Event);
      }
      else if(Event is AssignCustomerEvent)
      {
        writer.WriteByte(EventType, 14);
        writer.WriteObject("Event", (AssignCustomerEvent)Event);
      }
      else if(Event is AssignDeliveryOrderEvent)
      {
        writer.WriteByte(EventType, 15);
        writer.WriteObject("Event", (AssignDeliveryOrderEvent)Event);
      }
      else if(Event is AssignServerEvent)
      {
        writer.WriteByte(EventType, 16);
        writer.WriteObject("Event", (AssignServerEvent)Event);
      }
      else if(Event is AssignTableEvent)
      {
        writer.WriteByte(EventType, 17);
        writer.WriteObject("Event", (AssignTableEvent)Event);
      }
      else if(Event is AssociateCharityEvent)
      {
        writer.WriteByte(EventType, 18);
        writer.WriteObject("Event", (AssociateCharityEvent)Event);
      }
      else if(Event is BeginRefundEvent)
      {
        writer.WriteByte(EventType, 19);
        writer.WriteObject("Event", (BeginRefundEvent)Event);
      }
      else if(Event is BumpItemEvent)
      {
        writer.WriteByte(EventType, 20);
        writer.WriteObject("Event", (BumpItemEvent)Event);
      }
      else if(Event is BumpOrderEvent)
      {
        writer.WriteByte(EventType, 21);
        writer.WriteObject("Event", (BumpOrderEvent)Event);
      }
      else if(Event is BusinessDateEvent)
      {
        writer.WriteByte(EventType, 22);
        writer.WriteObject("Event", (BusinessDateEvent)Event);
      }
      else if(Event is CancelFutureOrderEvent)
      {
        writer.WriteByte(EventType, 23);
        writer.WriteObject("Event", (CancelFutureOrderEvent)Event);
      }
      else if(Event is CardTransactionProcessedEvent)
      {
        writer.WriteByte(EventType, 24);
        writer.WriteObject("Event", (CardTransactionProcessedEvent)Event);
      }
      else if(Event is CashDrawerPaidInOutEvent)
      {
        writer.WriteByte(EventType, 25);
        writer.WriteObject("Event", (CashDrawerPaidInOutEvent)Event);
      }
      else if(Event is ChangeLaneEvent)
      {
        writer.WriteByte(EventType, 26);
        writer.WriteObject("Event", (ChangeLaneEvent)Event);
      }
      else if(Event is ChangesetPublishedEvent)
      {
        writer.WriteByte(EventType, 27);
        writer.WriteObject("Event", (ChangesetPublishedEvent)Event);
      }
      else if(Event is CheckoutEvent)
      {
        writer.WriteByte(EventType, 28);
        writer.WriteObject("Event", (CheckoutEvent)Event);
      }
      else if(Event is ClearItemNoteEvent)
      {
        writer.WriteByte(EventType, 29);
        writer.WriteObject("Event", (ClearItemNoteEvent)Event);
      }
      else if(Event is ClearOrderEvent)
      {
        writer.WriteByte(EventType, 30);
        writer.WriteObject("Event", (ClearOrderEvent)Event);
      }
      else if(Event is ClearSelectedItemsEvent)
      {
        writer.WriteByte(EventType, 31);
        writer.WriteObject("Event", (ClearSelectedItemsEvent)Event);
      }
      else if(Event is ClearStateEvent)
      {
        writer.WriteByte(EventType, 32);
        writer.WriteObject("Event", (ClearStateEvent)Event);
      }
      else if(Event is ClockInEvent)
      {
        writer.WriteByte(EventType, 33);
        writer.WriteObject("Event", (ClockInEvent)Event);
      }
      else if(Event is ClockOutEvent)
      {
        writer.WriteByte(EventType, 34);
        writer.WriteObject("Event", (ClockOutEvent)Event);
      }
      else if(Event is CloseStationsEvent)
      {
        writer.WriteByte(EventType, 35);
        writer.WriteObject("Event", (CloseStationsEvent)Event);
      }
      else if(Event is CloseOrderEvent)
      {
        writer.WriteByte(EventType, 36);
        writer.WriteObject("Event", (CloseOrderEvent)Event);
      }
      else if(Event is CloseTableEvent)
      {
        writer.WriteByte(EventType, 37);
        writer.WriteObject("Event", (CloseTableEvent)Event);
      }
      else if(Event is CombineOrdersEvent)
      {
        writer.WriteByte(EventType, 38);
        writer.WriteObject("Event", (CombineOrdersEvent)Event);
      }
      else if(Event is ComboBrokenEvent)
      {
        writer.WriteByte(EventType, 39);
        writer.WriteObject("Event", (ComboBrokenEvent)Event);
      }
      else if(Event is ComboMadeEvent)
      {
        writer.WriteByte(EventType, 40);
        writer.WriteObject("Event", (ComboMadeEvent)Event);
      }
      else if(Event is ContactPartyEvent)
      {
        writer.WriteByte(EventType, 41);
        writer.WriteObject("Event", (ContactPartyEvent)Event);
      }
      else if(Event is DeleteShiftEvent)
      {
        // 44 follows 41 here too; no branch writes 42 or 43.
        writer.WriteByte(EventType, 44);
        writer.WriteObject("Event", (DeleteShiftEvent)Event);
      }
      else if(Event is EditCheckoutEvent)
      {
        writer.WriteByte(EventType, 45);
        writer.WriteObject("Event", (EditCheckoutEvent)Event);
      }
      else if(Event is ElectronicReceiptEvent)
      {
        writer.WriteByte(EventType, 46);
        writer.WriteObject("Event", (ElectronicReceiptEvent)Event);
      }
      else if(Event is EndBreakEvent)
      {
        writer.WriteByte(EventType, 47);
        writer.WriteObject("Event", (EndBreakEvent)Event);
      }
      else if(Event is EODBeginEvent)
      {
        writer.WriteByte(EventType, 48);
        writer.WriteObject("Event", (EODBeginEvent)Event);
      }
      else if(Event is EODCompleteEvent)
      {
        writer.WriteByte(EventType, 49);
        writer.WriteObject("Event", (EODCompleteEvent)Event);
      }
      else if(Event is FireItemEvent)
      {
        writer.WriteByte(EventType, 50);
        writer.WriteObject("Event", (FireItemEvent)Event);
      }
      else if(Event is AcceptFutureOrderEvent)
      {
        // AcceptFutureOrderEvent keeps 51 in the XML form as well.
        writer.WriteByte(EventType, 51);
        writer.WriteObject("Event", (AcceptFutureOrderEvent)Event);
      }
      else if(Event is HoldItemsEvent)
      {
        writer.WriteByte(EventType, 52);
        writer.WriteObject("Event", (HoldItemsEvent)Event);
      }
      else if(Event is LaborScheduleChangedEvent)
      {
        writer.WriteByte(EventType, 53);
        writer.WriteObject("Event", (LaborScheduleChangedEvent)Event);
      }
      else if(Event is LoginEvent)
      {
        writer.WriteByte(EventType, 54);
        writer.WriteObject("Event", (LoginEvent)Event);
      }
      else if(Event is LogoutEvent)
      {
        writer.WriteByte(EventType, 55);
        writer.WriteObject("Event", (LogoutEvent)Event);
      }
      else if(Event is MakeCashDrawerPublicEvent)
      {
        writer.WriteByte(EventType, 56);
        writer.WriteObject("Event", (MakeCashDrawerPublicEvent)Event);
      }
      else if(Event is ModifyOrderItemEvent)
      {
        writer.WriteByte(EventType, 57);
        writer.WriteObject("Event", (ModifyOrderItemEvent)Event);
      }
      else if(Event is MoveItemsEvent)
      {
        writer.WriteByte(EventType, 58);
        writer.WriteObject("Event", (MoveItemsEvent)Event);
      }
      else if(Event is MovePartyEvent)
      {
        writer.WriteByte(EventType, 59);
        writer.WriteObject("Event", (MovePartyEvent)Event);
      }
      else if(Event is NameOrderEvent)
      {
        writer.WriteByte(EventType, 60);
        writer.WriteObject("Event", (NameOrderEvent)Event);
      }
      else if(Event is NewCustomerEvent)
      {
        writer.WriteByte(EventType, 61);
        writer.WriteObject("Event", (NewCustomerEvent)Event);
      }
      else if(Event is NewOrderEvent)
      {
        writer.WriteByte(EventType, 62);
        writer.WriteObject("Event", (NewOrderEvent)Event);
      }
      else if(Event is NewPartyEvent)
      {
        writer.WriteByte(EventType, 63);
        writer.WriteObject("Event", (NewPartyEvent)Event);
      }
      else if(Event is NewTabEvent)
      {
        writer.WriteByte(EventType, 64);
        writer.WriteObject("Event", (NewTabEvent)Event);
      }
      else if(Event is OfflineUpdateEvent)
      {
        writer.WriteByte(EventType, 65);
        writer.WriteObject("Event", (OfflineUpdateEvent)Event);
      }
      else if(Event is OpenCashDrawerEvent)
      {
        writer.WriteByte(EventType, 66);
        writer.WriteObject("Event", (OpenCashDrawerEvent)Event);
      }
      else if(Event is OpenStationsEvent)
      {
        writer.WriteByte(EventType, 67);
        writer.WriteObject("Event", (OpenStationsEvent)Event);
      }
      else if(Event is OpenTableEvent)
      {
        writer.WriteByte(EventType, 68);
        writer.WriteObject("Event", (OpenTableEvent)Event);
      }
      else if(Event is OrderComboEvent)
      {
        writer.WriteByte(EventType, 69);
        writer.WriteObject("Event", (OrderComboEvent)Event);
      }
      else if(Event is OrderGiftCardEvent)
      {
        writer.WriteByte(EventType, 70);
        writer.WriteObject("Event", (OrderGiftCardEvent)Event);
      }
      else if(Event is OrderItemEvent)
      {
        // OrderItemEvent writes 71 while OrderItemsEvent, two branches down, writes 72.
        writer.WriteByte(EventType, 71);
        writer.WriteObject("Event", (OrderItemEvent)Event);
      }
      else if(Event is OrderItemsEvent)
      {
        writer.WriteByte(EventType, 72);
        writer.WriteObject("Event", (OrderItemsEvent)Event);
      }
      else if(Event is OrderItemSplitEvent)
      {
        writer.WriteByte(EventType, 73);
        writer.WriteObject("Event", (OrderItemSplitEvent)Event);
      }
      else if(Event is OrderModifierEvent)
      {
        writer.WriteByte(EventType, 74);
        writer.WriteObject("Event", (OrderModifierEvent)Event);
      }
      else if(Event is OrderModifiersEvent)
      {
        writer.WriteByte(EventType, 75);
        writer.WriteObject("Event", (OrderModifiersEvent)Event);
      }
      else if(Event is NamePartyEvent)
      {
        writer.WriteByte(EventType, 76);
        writer.WriteObject("Event", (NamePartyEvent)Event);
      }
      else if(Event is PaymentAdjustmentsRemovedEvent)
      {
        writer.WriteByte(EventType, 77);
        writer.WriteObject("Event", (PaymentAdjustmentsRemovedEvent)Event);
      }
      else if(Event is PrintOrderEvent)
      {
        writer.WriteByte(EventType, 78);
        writer.WriteObject("Event", (PrintOrderEvent)Event);
      }
      else if(Event is ProcessFutureDateOrderEvent)
      {
        writer.WriteByte(EventType, 79);
        writer.WriteObject("Event", (ProcessFutureDateOrderEvent)Event);
      }
      else if(Event is RecallKitchenOrderEvent)
      {
        writer.WriteByte(EventType, 80);
        writer.WriteObject("Event", (RecallKitchenOrderEvent)Event);
      }
      else if(Event is ReleaseItemsEvent)
      {
        writer.WriteByte(EventType, 81);
        writer.WriteObject("Event", (ReleaseItemsEvent)Event);
      }
      else if(Event is RemoveOrderDepositsEvent)
      {
        writer.WriteByte(EventType, 82);
        writer.WriteObject("Event", (RemoveOrderDepositsEvent)Event);
      }
      else if(Event is RemoveDiscountsEvent)
      {
        writer.WriteByte(EventType, 83);
        writer.WriteObject("Event", (RemoveDiscountsEvent)Event);
      }
      else if(Event is RemoveDonationsEvent)
      {
        writer.WriteByte(EventType, 84);
        writer.WriteObject("Event", (RemoveDonationsEvent)Event);
      }
      else if(Event is RemoveItemsEvent)
      {
        writer.WriteByte(EventType, 85);
        writer.WriteObject("Event", (RemoveItemsEvent)Event);
      }
      else if(Event is RemovePartyFromWaitListEvent)
      {
        writer.WriteByte(EventType, 86);
        writer.WriteObject("Event", (RemovePartyFromWaitListEvent)Event);
      }
      else if(Event is RemovePaymentsEvent)
      {
        writer.WriteByte(EventType, 87);
        writer.WriteObject("Event", (RemovePaymentsEvent)Event);
      }
      else if(Event is RemovePromotionsEvent)
      {
        writer.WriteByte(EventType, 88);
        writer.WriteObject("Event", (RemovePromotionsEvent)Event);
      }
      else if(Event is RemoveSurchargesEvent)
      {
        writer.WriteByte(EventType, 89);
        writer.WriteObject("Event", (RemoveSurchargesEvent)Event);
      }
      else if(Event is ReopenOrderEvent)
      {
        writer.WriteByte(EventType, 90);
        writer.WriteObject("Event", (ReopenOrderEvent)Event);
      }
      else if(Event is RepeatCombosEvent)
      {
        writer.WriteByte(EventType, 91);
        writer.WriteObject("Event", (RepeatCombosEvent)Event);
      }
      else if(Event is RepeatItemsEvent)
      {
        writer.WriteByte(EventType, 92);
        writer.WriteObject("Event", (RepeatItemsEvent)Event);
      }
      else if(Event is ReplaceItemEvent)
      {
        writer.WriteByte(EventType, 93);
        writer.WriteObject("Event", (ReplaceItemEvent)Event);
      }
      else if(Event is RerouteKitchenDisplayEvent)
      {
        writer.WriteByte(EventType, 94);
        writer.WriteObject("Event", (RerouteKitchenDisplayEvent)Event);
      }
      else if(Event is RerouteKitchenQueueEvent)
      {
        writer.WriteByte(EventType, 95);
        writer.WriteObject("Event", (RerouteKitchenQueueEvent)Event);
      }
      else if(Event is ReroutePrintJobEvent)
      {
        writer.WriteByte(EventType, 96);
        writer.WriteObject("Event", (ReroutePrintJobEvent)Event);
      }
      else if(Event is ReroutePrinterEvent)
      {
        writer.WriteByte(EventType, 97);
        writer.WriteObject("Event", (ReroutePrinterEvent)Event);
      }
      else if(Event is RestartTerminalsEvent)
      {
        writer.WriteByte(EventType, 98);
        writer.WriteObject("Event", (RestartTerminalsEvent)Event);
      }
      else if(Event is ReverseOrderDepositEvent)
      {
        writer.WriteByte(EventType, 99);
        writer.WriteObject("Event", (ReverseOrderDepositEvent)Event);
      }
      else if(Event is RunScheduledItemEvent)
      {
        writer.WriteByte(EventType, 100);
        writer.WriteObject("Event", (RunScheduledItemEvent)Event);
      }
      else if(Event is RushOrderEvent)
      {
        writer.WriteByte(EventType, 101);
        writer.WriteObject("Event", (RushOrderEvent)Event);
      }
      else if(Event is SaveCardToPartyEvent)
      {
        writer.WriteByte(EventType, 102);
        writer.WriteObject("Event", (SaveCardToPartyEvent)Event);
      }
      else if(Event is SaveTabEvent)
      {
        writer.WriteByte(EventType, 103);
        writer.WriteObject("Event", (SaveTabEvent)Event);
      }
      else if(Event is SeatPartyEvent)
      {
        writer.WriteByte(EventType, 104);
        writer.WriteObject("Event", (SeatPartyEvent)Event);
      }
      else if(Event is SendOrderEvent)
      {
        writer.WriteByte(EventType, 105);
        writer.WriteObject("Event", (SendOrderEvent)Event);
      }
      else if(Event is SendOrderItemsEvent)
      {
        writer.WriteByte(EventType, 106);
        writer.WriteObject("Event", (SendOrderItemsEvent)Event);
      }
      else if(Event is SendPartyEvent)
      {
        writer.WriteByte(EventType, 107);
        writer.WriteObject("Event", (SendPartyEvent)Event);
      }
      else if(Event is SetPartyContactDataEvent)
      {
        writer.WriteByte(EventType, 108);
        writer.WriteObject("Event", (SetPartyContactDataEvent)Event);
      }
      else if(Event is SendReminderEmailEvent)
      {
        // SendReminderEmailEvent writes 109, matching case 109 in the XML Read.
        writer.WriteByte(EventType, 109);
        writer.WriteObject("Event", (SendReminderEmailEvent)Event);
      }
      else if(Event is SendWithDestinationEvent)
      {
        writer.WriteByte(EventType, 110);
        writer.WriteObject("Event", (SendWithDestinationEvent)Event);
      }
      else if(Event is SetItemNoteEvent)
      {
        writer.WriteByte(EventType, 111);
        writer.WriteObject("Event", (SetItemNoteEvent)Event);
      }
      else if(Event is SetDeliveryOrderEvent)
      {
        writer.WriteByte(EventType, 112);
        writer.WriteObject("Event", (SetDeliveryOrderEvent)Event);
      }
      else if(Event is SetFutureOrderEvent)
      {
        writer.WriteByte(EventType, 113);
        writer.WriteObject("Event", (SetFutureOrderEvent)Event);
      }
      else if(Event is SetFutureOrderParametersEvent)
      {
        writer.WriteByte(EventType, 114);
        writer.WriteObject("Event", (SetFutureOrderParametersEvent)Event);
      }
      else if(Event is SetGuestCountEvent)
      {
        writer.WriteByte(EventType, 115);
        writer.WriteObject("Event", (SetGuestCountEvent)Event);
      }
      else if(Event is SetLoginEvent)
      {
        writer.WriteByte(EventType, 116);
        writer.WriteObject("Event", (SetLoginEvent)Event);
      }
      else if(Event is SetOrderDestinationEvent)
      {
        writer.WriteByte(EventType, 117);
        writer.WriteObject("Event", (SetOrderDestinationEvent)Event);
      }
      else if(Event is SetSectionEvent)
      {
        writer.WriteByte(EventType, 118);
        writer.WriteObject("Event", (SetSectionEvent)Event);
      }
      else if(Event is SetTaxExemptEvent)
      {
        writer.WriteByte(EventType, 119);
        writer.WriteObject("Event", (SetTaxExemptEvent)Event);
      }
      else if(Event is SettingsPublishedEvent)
      {
        writer.WriteByte(EventType, 120);
        writer.WriteObject("Event", (SettingsPublishedEvent)Event);
      }
      else if(Event is SplitOrderItemCombinedEvent)
      {
        writer.WriteByte(EventType, 121);
        writer.WriteObject("Event", (SplitOrderItemCombinedEvent)Event);
      }
      else if(Event is StartBreakEvent)
      {
        writer.WriteByte(EventType, 122);
        writer.WriteObject("Event", (StartBreakEvent)Event);
      }
      else if(Event is SubstituteComboComponentEvent)
      {
        writer.WriteByte(EventType, 123);
        writer.WriteObject("Event", (SubstituteComboComponentEvent)Event);
      }
      else if(Event is StateSynchronizedEvent)
      {
        writer.WriteByte(EventType, 124);
        writer.WriteObject("Event", (StateSynchronizedEvent)Event);
      }
      else if(Event is TransferItemsEvent)
      {
        writer.WriteByte(EventType, 125);
        writer.WriteObject("Event", (TransferItemsEvent)Event);
      }
      else if(Event is TransferPartiesEvent)
      {
        writer.WriteByte(EventType, 126);
        writer.WriteObject("Event", (TransferPartiesEvent)Event);
      }
      else if(Event is UnassignCustomerEvent)
      {
        writer.WriteByte(EventType, 127);
        writer.WriteObject("Event", (UnassignCustomerEvent)Event);
      }
      else if(Event is UnBumpItemEvent)
      {
        writer.WriteByte(EventType, 128);
        writer.WriteObject("Event", (UnBumpItemEvent)Event);
      }
      else if(Event is UndoCheckoutEvent)
      {
        writer.WriteByte(EventType, 129);
        writer.WriteObject("Event", (UndoCheckoutEvent)Event);
      }
      else if(Event is UpdateCallerIdStatusEvent)
      {
        writer.WriteByte(EventType, 130);
        writer.WriteObject("Event", (UpdateCallerIdStatusEvent)Event);
      }
      else if(Event is UpdateFutureOrderEvent)
      {
        writer.WriteByte(EventType, 131);
        writer.WriteObject("Event", (UpdateFutureOrderEvent)Event);
      }
      else if(Event is UpdateItemAvailabilityEvent)
      {
        writer.WriteByte(EventType, 132);
        writer.WriteObject("Event", (UpdateItemAvailabilityEvent)Event);
      }
      else if(Event is UpgradeProgressEvent)
      {
        writer.WriteByte(EventType, 133);
        writer.WriteObject("Event", (UpgradeProgressEvent)Event);
      }
      else if(Event is UpdateShiftEvent)
      {
        writer.WriteByte(EventType, 134);
        writer.WriteObject("Event", (UpdateShiftEvent)Event);
      }
      else if(Event is UpdateTableStatusEvent)
      {
        writer.WriteByte(EventType, 135);
        writer.WriteObject("Event", (UpdateTableStatusEvent)Event);
      }
      else if(Event is VoidItemsEvent)
      {
        writer.WriteByte(EventType, 136);
        writer.WriteObject("Event", (VoidItemsEvent)Event);
      }
      else if(Event is UnassignCashDrawerEvent)
      {
        writer.WriteByte(EventType, 137);
        writer.WriteObject("Event", (UnassignCashDrawerEvent)Event);
      }
      else if(Event is ReassignCashDrawerEvent)
      {
        writer.WriteByte(EventType, 138);
        writer.WriteObject("Event", (ReassignCashDrawerEvent)Event);
      }
      else if(Event is ChangeLoadBalanceOverrideEvent)
      {
        writer.WriteByte(EventType, 139);
        writer.WriteObject("Event", (ChangeLoadBalanceOverrideEvent)Event);
      }
      else if(Event is ObsoleteEvent)
      {
        // ObsoleteEvent is written at 140 like any other class.
        writer.WriteByte(EventType, 140);
        writer.WriteObject("Event", (ObsoleteEvent)Event);
      }
      else if(Event is EditSentItemsEvent)
      {
        writer.WriteByte(EventType, 141);
        writer.WriteObject("Event", (EditSentItemsEvent)Event);
      }
      else if(Event is UpdateGroupLocationNumberEvent)
      {
        writer.WriteByte(EventType, 142);
        writer.WriteObject("Event", (UpdateGroupLocationNumberEvent)Event);
      }
      else if(Event is CancelTransferringPartiesEvent)
      {
        writer.WriteByte(EventType, 143);
        writer.WriteObject("Event", (CancelTransferringPartiesEvent)Event);
      }
      else if(Event is OverrideOrderConfirmationDisplayEvent)
      {
        writer.WriteByte(EventType, 144);
        writer.WriteObject("Event", (OverrideOrderConfirmationDisplayEvent)Event);
      }
      else if(Event is RemoveModifiersEvent)
      {
        writer.WriteByte(EventType, 145);
        writer.WriteObject("Event", (RemoveModifiersEvent)Event);
      }
      else if (Event is ModifyOrderAdditionalDataEvent)
      {
        writer.WriteByte(EventType, 146);
        writer.WriteObject("Event", (ModifyOrderAdditionalDataEvent)Event);
      }
      else if (Event is EmployeeSettingChangedEvent)
      {
        writer.WriteByte(EventType, 147);
        writer.WriteObject("Event", (EmployeeSettingChangedEvent)Event);
      }
      else if (Event is TogglePaidExpoSequencingEvent)
      {
        writer.WriteByte(EventType, 148);
        writer.WriteObject("Event", (TogglePaidExpoSequencingEvent)Event);
      }
      else if (Event is AddPreviousDaysKitchenOrdersEvent)
      {
        writer.WriteByte(EventType, 149);
        writer.WriteObject("Event", (AddPreviousDaysKitchenOrdersEvent)Event);
      }
      else if (Event is SkimCashEvent)
      {
        writer.WriteByte(EventType, 150);
        writer.WriteObject("Event", (SkimCashEvent)Event);
      }
      else if (Event is RePrintOrderChitEvent)
      {
        writer.WriteByte(EventType, 151);
        writer.WriteObject("Event", (RePrintOrderChitEvent)Event);
      }
      else if (Event is SaveManualExpoSortOrderEvent)
      {
        writer.WriteByte(EventType, 152);
        writer.WriteObject("Event", (SaveManualExpoSortOrderEvent)Event);
      }
      else if (Event is ChangedOrderLaneEvent)
      {
        writer.WriteByte(EventType, 153);
        writer.WriteObject("Event", (ChangedOrderLaneEvent)Event);
      }
      else if (Event is AddPreviousDaysRegisterOrderEvent)
      {
        // 154 is the highest code written; any new class needs the same next number here and in
        // the other three tables.
        writer.WriteByte(EventType, 154);
        writer.WriteObject("Event", (AddPreviousDaysRegisterOrderEvent)Event);
      }
      else
        throw new InvalidDerivedTypeException();
    }
  }
}
