/*
 * Holds a sequence of point-of-sale events, converts it to a binary stream and back, and can pick
 * out the events of one order. Write emits the item count as an Int32, then for each event a
 * one-byte type tag followed by the event's own body through WriteObject. Read consumes the same
 * layout and uses each tag to choose which concrete event type to rebuild. The tag-to-type table
 * appears twice, as the if/else chains in Read and Write, and the two must stay in lockstep: a tag
 * written for one type but read as another corrupts everything after it in the stream.
 */
namespace Pos.State.Events {
   using System.Collections.Generic;
   using System.Linq;
   using Syrator.Foundation;

   /// <summary>
   /// This class serializes IEvents and any type that derives from IEvent.
   /// </summary>
   [XmlSerializeIgnore]
   public sealed class EventList : List<EventBase>, ISerialize {
      /// <summary>
      /// Builds a new <see cref="EventList"/> that contains only the entries
      /// associated to the provided order.
      /// </summary>
      public EventList GetEntriesForOrder(long orderId) {
         // The result is always a fresh EventList, so the caller can add or remove entries without
         // touching this list. The event objects are shared by reference, not copied, because
         // EventBase is a class (event classes derive from it), so changing an event through the
         // result also changes it here.
         var ret = new EventList();

         // Scans the whole list linearly and keeps the original order. Example: for [FireItemEvent
         // with order 5, an event that does not implement IOrderEvent, FireItemEvent with order
         // 7], orderId 5 yields a one-element list holding the first event, and orderId 9 yields
         // an empty list rather than null.
         foreach (var e in this) {
            // Events that do not implement IOrderEvent are skipped whatever data they carry. The
            // `is` test runs before the cast, so the cast cannot throw. An event that appears
            // twice in this list appears twice in the result.
            if (e is IOrderEvent && ((IOrderEvent)e).OrderId == orderId) {
               ret.Add(e);
            }
         }

         return ret;
      }

      // ISerialize
      void ISerialize.Read(IReader reader) {
         // The first field of the stream is the number of events, which Write takes from Count. It
         // is used unchecked: zero gives an empty loop and an empty list, and a negative value
         // makes the Capacity setter below throw ArgumentOutOfRangeException before any item is
         // read.
         var capacity = reader.ReadInt32();
         // Presizes the backing array so the Add calls below do not regrow it. Read appends and
         // never clears, so it expects an empty list: if the list already holds more items than
         // the stored count, this setter throws ArgumentOutOfRangeException. Fewer existing items
         // do not throw, but the read events are then added after them.
         Capacity = capacity;

         // One loop turn per stored event. Each turn consumes exactly one tag byte and one event
         // body, so any mismatch in a body's length shifts every later tag read.
         for (var i = 0; i < capacity; ++i) {
            // Every branch of the chain below either assigns item or throws, which is what lets
            // the compiler accept its use in Add after the chain.
            EventBase item;

            // Type tag that precedes each event body; Write emits the same byte for the same
            // concrete type. The value picks the generic argument of ReadObject, and the body must
            // be read with exactly that type, because each event class reads its own fields in its
            // own order, as FireItemEvent reads its three ids after the base fields.
            var offset = reader.ReadByte();

            if (offset == 0) {
               // Tags start at 0. Each value appears in only one branch, so the result does not
               // depend on branch order, but the chain compares one value at a time: a tag such as
               // 154 passes every earlier test before it matches.
               item = reader.ReadObject<AcceptPartyEvent>();
            } else if (offset == 2) {
               // Tag 1 has no branch here and none in Write, so a stream holding it ends in the
               // InvalidDerivedTypeException at the bottom of the chain.
               item = reader.ReadObject<AddOrderDepositEvent>();
            } else if (offset == 3) {
               item = reader.ReadObject<AddOrderEvent>();
            } else if (offset == 4) {
               item = reader.ReadObject<AddOrderToLoyaltyAccountEvent>();
            } else if (offset == 5) {
               item = reader.ReadObject<AddPartyToWaitListEvent>();
            } else if (offset == 6) {
               item = reader.ReadObject<AddShiftEvent>();
            } else if (offset == 7) {
               item = reader.ReadObject<AddSurchargeEvent>();
            } else if (offset == 8) {
               item = reader.ReadObject<AdjustPaymentEvent>();
            } else if (offset == 9) {
               item = reader.ReadObject<AnswerCallEvent>();
            } else if (offset == 10) {
               item = reader.ReadObject<ApplyDiscountEvent>();
            } else if (offset == 11) {
               item = reader.ReadObject<ApplyPaymentEvent>();
            } else if (offset == 12) {
               item = reader.ReadObject<ApplyPromotionEvent>();
            } else if (offset == 13) {
               item = reader.ReadObject<AssignCashDrawerEvent>();
            } else if (offset == 14) {
               item = reader.ReadObject<AssignCustomerEvent>();
            } else if (offset == 15) {
               item = reader.ReadObject<AssignDeliveryOrderEvent>();
            } else if (offset == 16) {
               item = reader.ReadObject<AssignServerEvent>();
            } else if (offset == 17) {
               item = reader.ReadObject<AssignTableEvent>();
            } else if (offset == 18) {
               item = reader.ReadObject<AssociateCharityEvent>();
            } else if (offset == 19) {
               item = reader.ReadObject<BeginRefundEvent>();
            } else if (offset == 20) {
               // Branch order follows the tag numbers, which run upward without a break from 2 to
               // 41. The number is what binds a type to its tag; the position of the branch does
               // not.
               item = reader.ReadObject<BumpItemEvent>();
            } else if (offset == 21) {
               item = reader.ReadObject<BumpOrderEvent>();
            } else if (offset == 22) {
               item = reader.ReadObject<BusinessDateEvent>();
            } else if (offset == 23) {
               item = reader.ReadObject<CancelFutureOrderEvent>();
            } else if (offset == 24) {
               item = reader.ReadObject<CardTransactionProcessedEvent>();
            } else if (offset == 25) {
               item = reader.ReadObject<CashDrawerPaidInOutEvent>();
            } else if (offset == 26) {
               item = reader.ReadObject<ChangeLaneEvent>();
            } else if (offset == 27) {
               item = reader.ReadObject<ChangesetPublishedEvent>();
            } else if (offset == 28) {
               item = reader.ReadObject<CheckoutEvent>();
            } else if (offset == 29) {
               item = reader.ReadObject<ClearItemNoteEvent>();
            } else if (offset == 30) {
               item = reader.ReadObject<ClearOrderEvent>();
            } else if (offset == 31) {
               item = reader.ReadObject<ClearSelectedItemsEvent>();
            } else if (offset == 32) {
               item = reader.ReadObject<ClearStateEvent>();
            } else if (offset == 33) {
               item = reader.ReadObject<ClockInEvent>();
            } else if (offset == 34) {
               item = reader.ReadObject<ClockOutEvent>();
            } else if (offset == 35) {
               item = reader.ReadObject<CloseStationsEvent>();
            } else if (offset == 36) {
               item = reader.ReadObject<CloseOrderEvent>();
            } else if (offset == 37) {
               item = reader.ReadObject<CloseTableEvent>();
            } else if (offset == 38) {
               item = reader.ReadObject<CombineOrdersEvent>();
            } else if (offset == 39) {
               item = reader.ReadObject<ComboBrokenEvent>();
            } else if (offset == 40) {
               item = reader.ReadObject<ComboMadeEvent>();
            } else if (offset == 41) {
               item = reader.ReadObject<ContactPartyEvent>();
            } else if (offset == 44) {
               // Tags 42 and 43 are skipped: neither Read nor Write assigns them, so these values
               // also fall through to the exception.
               item = reader.ReadObject<DeleteShiftEvent>();
            } else if (offset == 45) {
               item = reader.ReadObject<EditCheckoutEvent>();
            } else if (offset == 46) {
               item = reader.ReadObject<ElectronicReceiptEvent>();
            } else if (offset == 47) {
               item = reader.ReadObject<EndBreakEvent>();
            } else if (offset == 48) {
               item = reader.ReadObject<EODBeginEvent>();
            } else if (offset == 49) {
               item = reader.ReadObject<EODCompleteEvent>();
            } else if (offset == 50) {
               item = reader.ReadObject<FireItemEvent>();
            } else if (offset == 51) {
               // AcceptFutureOrderEvent sits at 51 among later names, and NamePartyEvent at 76
               // among the Order events. Branches could be sorted by name here without effect, but
               // the tag values themselves must not change, or any stream written with the old
               // values decodes to the wrong types.
               item = reader.ReadObject<AcceptFutureOrderEvent>();
            } else if (offset == 52) {
               item = reader.ReadObject<HoldItemsEvent>();
            } else if (offset == 53) {
               item = reader.ReadObject<LaborScheduleChangedEvent>();
            } else if (offset == 54) {
               item = reader.ReadObject<LoginEvent>();
            } else if (offset == 55) {
               item = reader.ReadObject<LogoutEvent>();
            } else if (offset == 56) {
               item = reader.ReadObject<MakeCashDrawerPublicEvent>();
            } else if (offset == 57) {
               item = reader.ReadObject<ModifyOrderItemEvent>();
            } else if (offset == 58) {
               item = reader.ReadObject<MoveItemsEvent>();
            } else if (offset == 59) {
               item = reader.ReadObject<MovePartyEvent>();
            } else if (offset == 60) {
               item = reader.ReadObject<NameOrderEvent>();
            } else if (offset == 61) {
               item = reader.ReadObject<NewCustomerEvent>();
            } else if (offset == 62) {
               item = reader.ReadObject<NewOrderEvent>();
            } else if (offset == 63) {
               item = reader.ReadObject<NewPartyEvent>();
            } else if (offset == 64) {
               item = reader.ReadObject<NewTabEvent>();
            } else if (offset == 65) {
               item = reader.ReadObject<OfflineUpdateEvent>();
            } else if (offset == 66) {
               item = reader.ReadObject<OpenCashDrawerEvent>();
            } else if (offset == 67) {
               item = reader.ReadObject<OpenStationsEvent>();
            } else if (offset == 68) {
               item = reader.ReadObject<OpenTableEvent>();
            } else if (offset == 69) {
               item = reader.ReadObject<OrderComboEvent>();
            } else if (offset == 70) {
               item = reader.ReadObject<OrderGiftCardEvent>();
            } else if (offset == 71) {
               item = reader.ReadObject<OrderItemEvent>();
            } else if (offset == 72) {
               item = reader.ReadObject<OrderItemsEvent>();
            } else if (offset == 73) {
               item = reader.ReadObject<OrderItemSplitEvent>();
            } else if (offset == 74) {
               item = reader.ReadObject<OrderModifierEvent>();
            } else if (offset == 75) {
               item = reader.ReadObject<OrderModifiersEvent>();
            } else if (offset == 76) {
               // Tag 76 maps to NamePartyEvent, not to an Order event; keep it paired with Write's
               // test for the same type.
               item = reader.ReadObject<NamePartyEvent>();
            } else if (offset == 77) {
               item = reader.ReadObject<PaymentAdjustmentsRemovedEvent>();
            } else if (offset == 78) {
               item = reader.ReadObject<PrintOrderEvent>();
            } else if (offset == 79) {
               item = reader.ReadObject<ProcessFutureDateOrderEvent>();
            } else if (offset == 80) {
               item = reader.ReadObject<RecallKitchenOrderEvent>();
            } else if (offset == 81) {
               item = reader.ReadObject<ReleaseItemsEvent>();
            } else if (offset == 82) {
               item = reader.ReadObject<RemoveOrderDepositsEvent>();
            } else if (offset == 83) {
               item = reader.ReadObject<RemoveDiscountsEvent>();
            } else if (offset == 84) {
               item = reader.ReadObject<RemoveDonationsEvent>();
            } else if (offset == 85) {
               item = reader.ReadObject<RemoveItemsEvent>();
            } else if (offset == 86) {
               item = reader.ReadObject<RemovePartyFromWaitListEvent>();
            } else if (offset == 87) {
               item = reader.ReadObject<RemovePaymentsEvent>();
            } else if (offset == 88) {
               item = reader.ReadObject<RemovePromotionsEvent>();
            } else if (offset == 89) {
               item = reader.ReadObject<RemoveSurchargesEvent>();
            } else if (offset == 90) {
               item = reader.ReadObject<ReopenOrderEvent>();
            } else if (offset == 91) {
               item = reader.ReadObject<RepeatCombosEvent>();
            } else if (offset == 92) {
               item = reader.ReadObject<RepeatItemsEvent>();
            } else if (offset == 93) {
               item = reader.ReadObject<ReplaceItemEvent>();
            } else if (offset == 94) {
               item = reader.ReadObject<RerouteKitchenDisplayEvent>();
            } else if (offset == 95) {
               item = reader.ReadObject<RerouteKitchenQueueEvent>();
            } else if (offset == 96) {
               item = reader.ReadObject<ReroutePrintJobEvent>();
            } else if (offset == 97) {
               item = reader.ReadObject<ReroutePrinterEvent>();
            } else if (offset == 98) {
               item = reader.ReadObject<RestartTerminalsEvent>();
            } else if (offset == 99) {
               item = reader.ReadObject<ReverseOrderDepositEvent>();
            } else if (offset == 100) {
               // Tags keep their one-to-one pairing in this range, 100 to 138, with no gaps; each
               // must equal the byte Write emits for the same type.
               item = reader.ReadObject<RunScheduledItemEvent>();
            } else if (offset == 101) {
               item = reader.ReadObject<RushOrderEvent>();
            } else if (offset == 102) {
               item = reader.ReadObject<SaveCardToPartyEvent>();
            } else if (offset == 103) {
               item = reader.ReadObject<SaveTabEvent>();
            } else if (offset == 104) {
               item = reader.ReadObject<SeatPartyEvent>();
            } else if (offset == 105) {
               item = reader.ReadObject<SendOrderEvent>();
            } else if (offset == 106) {
               item = reader.ReadObject<SendOrderItemsEvent>();
            } else if (offset == 107) {
               item = reader.ReadObject<SendPartyEvent>();
            } else if (offset == 108) {
               item = reader.ReadObject<SetPartyContactDataEvent>();
            } else if (offset == 109) {
               item = reader.ReadObject<SendReminderEmailEvent>();
            } else if (offset == 110) {
               item = reader.ReadObject<SendWithDestinationEvent>();
            } else if (offset == 111) {
               item = reader.ReadObject<SetItemNoteEvent>();
            } else if (offset == 112) {
               item = reader.ReadObject<SetDeliveryOrderEvent>();
            } else if (offset == 113) {
               item = reader.ReadObject<SetFutureOrderEvent>();
            } else if (offset == 114) {
               item = reader.ReadObject<SetFutureOrderParametersEvent>();
            } else if (offset == 115) {
               item = reader.ReadObject<SetGuestCountEvent>();
            } else if (offset == 116) {
               item = reader.ReadObject<SetLoginEvent>();
            } else if (offset == 117) {
               item = reader.ReadObject<SetOrderDestinationEvent>();
            } else if (offset == 118) {
               item = reader.ReadObject<SetSectionEvent>();
            } else if (offset == 119) {
               item = reader.ReadObject<SetTaxExemptEvent>();
            } else if (offset == 120) {
               item = reader.ReadObject<SettingsPublishedEvent>();
            } else if (offset == 121) {
               item = reader.ReadObject<SplitOrderItemCombinedEvent>();
            } else if (offset == 122) {
               item = reader.ReadObject<StartBreakEvent>();
            } else if (offset == 123) {
               item = reader.ReadObject<SubstituteComboComponentEvent>();
            } else if (offset == 124) {
               item = reader.ReadObject<StateSynchronizedEvent>();
            } else if (offset == 125) {
               item = reader.ReadObject<TransferItemsEvent>();
            } else if (offset == 126) {
               item = reader.ReadObject<TransferPartiesEvent>();
            } else if (offset == 127) {
               item = reader.ReadObject<UnassignCustomerEvent>();
            } else if (offset == 128) {
               item = reader.ReadObject<UnBumpItemEvent>();
            } else if (offset == 129) {
               item = reader.ReadObject<UndoCheckoutEvent>();
            } else if (offset == 130) {
               item = reader.ReadObject<UpdateCallerIdStatusEvent>();
            } else if (offset == 131) {
               item = reader.ReadObject<UpdateFutureOrderEvent>();
            } else if (offset == 132) {
               item = reader.ReadObject<UpdateItemAvailabilityEvent>();
            } else if (offset == 133) {
               item = reader.ReadObject<UpgradeProgressEvent>();
            } else if (offset == 134) {
               item = reader.ReadObject<UpdateShiftEvent>();
            } else if (offset == 135) {
               item = reader.ReadObject<UpdateTableStatusEvent>();
            } else if (offset == 136) {
               item = reader.ReadObject<VoidItemsEvent>();
            } else if (offset == 137) {
               item = reader.ReadObject<UnassignCashDrawerEvent>();
            } else if (offset == 138) {
               item = reader.ReadObject<ReassignCashDrawerEvent>();
            } else if (offset == 142) {
               // Tags 139 to 141 have no branch, so reading any of them throws below, the same as
               // tag 1.
               item = reader.ReadObject<UpdateGroupLocationNumberEvent>();
            } else if (offset == 143) {
               item = reader.ReadObject<CancelTransferringPartiesEvent>();
            } else if (offset == 144) {
               item = reader.ReadObject<OverrideOrderConfirmationDisplayEvent>();
            } else if (offset == 145) {
               item = reader.ReadObject<RemoveModifiersEvent>();
            } else if (offset == 146) {
               item = reader.ReadObject<ModifyOrderAdditionalDataEvent>();
            } else if (offset == 147) {
               item = reader.ReadObject<EmployeeSettingChangedEvent>();
            } else if (offset == 149) {
               // Tag 148 is likewise unassigned in both methods and throws.
               item = reader.ReadObject<AddPreviousDaysKitchenOrdersEvent>();
            } else if (offset == 150) {
               item = reader.ReadObject<ChangeServerEndpointEvent>();
            } else if (offset == 151) {
               item = reader.ReadObject<RePrintOrderChitEvent>();
            } else if (offset == 152) {
               item = reader.ReadObject<SaveManualExpoSortOrderEvent>();
            } else if (offset == 153) {
               item = reader.ReadObject<ChangedOrderLaneEvent>();
            } else if (offset == 154) {
               // 154 is the highest tag handled. Because the tag is a single byte, values up to
               // 255 fit; a new event type needs a branch here and a matching test in Write with
               // the same number.
               item = reader.ReadObject<AddPreviousDaysRegisterOrderEvent>();
            } else {
               // Any tag without a branch ends the whole read. Events added in earlier loop turns
               // stay in the list, and the reader is left just past the bad tag byte, because the
               // body's size cannot be known without its type.
               throw new InvalidDerivedTypeException();
            }

            // Appends in stream order, so the list comes back in the same order Write walked it.
            Add(item);
         }
      }

      void ISerialize.Write(IWriter writer) {
         // The count goes out first and is what Read uses as its loop bound. It is written before
         // any item is type-checked, so when an unsupported item later in the list throws, the
         // count and all earlier items are already in the writer.
         writer.WriteInt32(Count);

         // Items go out in list order, each as one tag byte followed by its body.
         foreach (var item in this) {
            // Each test uses `is`, which also matches subclasses, so the first test an item passes
            // decides its tag. If one listed event type derives from another, the derived type
            // must be tested before its base, or it is written with the base's tag, read back as
            // the base type and loses its extra fields.
            if (item is AcceptPartyEvent) {
               // Each value here must equal the one Read maps back; for example AcceptPartyEvent
               // is written as 0, and Read's offset 0 branch rebuilds an AcceptPartyEvent.
               writer.WriteByte(0);
            } else if (item is AddOrderDepositEvent) {
               writer.WriteByte(2);
            } else if (item is AddOrderEvent) {
               writer.WriteByte(3);
            } else if (item is AddOrderToLoyaltyAccountEvent) {
               writer.WriteByte(4);
            } else if (item is AddPartyToWaitListEvent) {
               writer.WriteByte(5);
            } else if (item is AddShiftEvent) {
               writer.WriteByte(6);
            } else if (item is AddSurchargeEvent) {
               writer.WriteByte(7);
            } else if (item is AdjustPaymentEvent) {
               writer.WriteByte(8);
            } else if (item is AnswerCallEvent) {
               writer.WriteByte(9);
            } else if (item is ApplyDiscountEvent) {
               writer.WriteByte(10);
            } else if (item is ApplyPaymentEvent) {
               writer.WriteByte(11);
            } else if (item is ApplyPromotionEvent) {
               writer.WriteByte(12);
            } else if (item is AssignCashDrawerEvent) {
               writer.WriteByte(13);
            } else if (item is AssignCustomerEvent) {
               writer.WriteByte(14);
            } else if (item is AssignDeliveryOrderEvent) {
               writer.WriteByte(15);
            } else if (item is AssignServerEvent) {
               writer.WriteByte(16);
            } else if (item is AssignTableEvent) {
               writer.WriteByte(17);
            } else if (item is AssociateCharityEvent) {
               writer.WriteByte(18);
            } else if (item is BeginRefundEvent) {
               writer.WriteByte(19);
            } else if (item is BumpItemEvent) {
               writer.WriteByte(20);
            } else if (item is BumpOrderEvent) {
               writer.WriteByte(21);
            } else if (item is BusinessDateEvent) {
               writer.WriteByte(22);
            } else if (item is CancelFutureOrderEvent) {
               writer.WriteByte(23);
            } else if (item is CardTransactionProcessedEvent) {
               writer.WriteByte(24);
            } else if (item is CashDrawerPaidInOutEvent) {
               writer.WriteByte(25);
            } else if (item is ChangeLaneEvent) {
               writer.WriteByte(26);
            } else if (item is ChangesetPublishedEvent) {
               writer.WriteByte(27);
            } else if (item is CheckoutEvent) {
               writer.WriteByte(28);
            } else if (item is ClearItemNoteEvent) {
               writer.WriteByte(29);
            } else if (item is ClearOrderEvent) {
               writer.WriteByte(30);
            } else if (item is ClearSelectedItemsEvent) {
               writer.WriteByte(31);
            } else if (item is ClearStateEvent) {
               writer.WriteByte(32);
            } else if (item is ClockInEvent) {
               writer.WriteByte(33);
            } else if (item is ClockOutEvent) {
               writer.WriteByte(34);
            } else if (item is CloseStationsEvent) {
               writer.WriteByte(35);
            } else if (item is CloseOrderEvent) {
               writer.WriteByte(36);
            } else if (item is CloseTableEvent) {
               writer.WriteByte(37);
            } else if (item is CombineOrdersEvent) {
               writer.WriteByte(38);
            } else if (item is ComboBrokenEvent) {
               writer.WriteByte(39);
            } else if (item is ComboMadeEvent) {
               writer.WriteByte(40);
            } else if (item is ContactPartyEvent) {
               writer.WriteByte(41);
            } else if (item is DeleteShiftEvent) {
               // Jumps from 41 to 44, the same gap Read leaves for 42 and 43.
               writer.WriteByte(44);
            } else if (item is EditCheckoutEvent) {
               writer.WriteByte(45);
            } else if (item is ElectronicReceiptEvent) {
               writer.WriteByte(46);
            } else if (item is EndBreakEvent) {
               writer.WriteByte(47);
            } else if (item is EODBeginEvent) {
               writer.WriteByte(48);
            } else if (item is EODCompleteEvent) {
               writer.WriteByte(49);
            } else if (item is FireItemEvent) {
               writer.WriteByte(50);
            } else if (item is AcceptFutureOrderEvent) {
               // AcceptFutureOrderEvent is tested here among later names because its tag is 51;
               // the tag, not the name, must match Read.
               writer.WriteByte(51);
            } else if (item is HoldItemsEvent) {
               writer.WriteByte(52);
            } else if (item is LaborScheduleChangedEvent) {
               writer.WriteByte(53);
            } else if (item is LoginEvent) {
               writer.WriteByte(54);
            } else if (item is LogoutEvent) {
               writer.WriteByte(55);
            } else if (item is MakeCashDrawerPublicEvent) {
               writer.WriteByte(56);
            } else if (item is ModifyOrderItemEvent) {
               writer.WriteByte(57);
            } else if (item is MoveItemsEvent) {
               writer.WriteByte(58);
            } else if (item is MovePartyEvent) {
               writer.WriteByte(59);
            } else if (item is NameOrderEvent) {
               writer.WriteByte(60);
            } else if (item is NewCustomerEvent) {
               writer.WriteByte(61);
            } else if (item is NewOrderEvent) {
               writer.WriteByte(62);
            } else if (item is NewPartyEvent) {
               writer.WriteByte(63);
            } else if (item is NewTabEvent) {
               writer.WriteByte(64);
            } else if (item is OfflineUpdateEvent) {
               writer.WriteByte(65);
            } else if (item is OpenCashDrawerEvent) {
               writer.WriteByte(66);
            } else if (item is OpenStationsEvent) {
               writer.WriteByte(67);
            } else if (item is OpenTableEvent) {
               writer.WriteByte(68);
            } else if (item is OrderComboEvent) {
               writer.WriteByte(69);
            } else if (item is OrderGiftCardEvent) {
               writer.WriteByte(70);
            } else if (item is OrderItemEvent) {
               writer.WriteByte(71);
            } else if (item is OrderItemsEvent) {
               writer.WriteByte(72);
            } else if (item is OrderItemSplitEvent) {
               writer.WriteByte(73);
            } else if (item is OrderModifierEvent) {
               writer.WriteByte(74);
            } else if (item is OrderModifiersEvent) {
               writer.WriteByte(75);
            } else if (item is NamePartyEvent) {
               // NamePartyEvent gets 76, matching Read's branch for 76.
               writer.WriteByte(76);
            } else if (item is PaymentAdjustmentsRemovedEvent) {
               writer.WriteByte(77);
            } else if (item is PrintOrderEvent) {
               writer.WriteByte(78);
            } else if (item is ProcessFutureDateOrderEvent) {
               writer.WriteByte(79);
            } else if (item is RecallKitchenOrderEvent) {
               writer.WriteByte(80);
            } else if (item is ReleaseItemsEvent) {
               writer.WriteByte(81);
            } else if (item is RemoveOrderDepositsEvent) {
               writer.WriteByte(82);
            } else if (item is RemoveDiscountsEvent) {
               writer.WriteByte(83);
            } else if (item is RemoveDonationsEvent) {
               writer.WriteByte(84);
            } else if (item is RemoveItemsEvent) {
               writer.WriteByte(85);
            } else if (item is RemovePartyFromWaitListEvent) {
               writer.WriteByte(86);
            } else if (item is RemovePaymentsEvent) {
               writer.WriteByte(87);
            } else if (item is RemovePromotionsEvent) {
               writer.WriteByte(88);
            } else if (item is RemoveSurchargesEvent) {
               writer.WriteByte(89);
            } else if (item is ReopenOrderEvent) {
               writer.WriteByte(90);
            } else if (item is RepeatCombosEvent) {
               writer.WriteByte(91);
            } else if (item is RepeatItemsEvent) {
               writer.WriteByte(92);
            } else if (item is ReplaceItemEvent) {
               writer.WriteByte(93);
            } else if (item is RerouteKitchenDisplayEvent) {
               writer.WriteByte(94);
            } else if (item is RerouteKitchenQueueEvent) {
               writer.WriteByte(95);
            } else if (item is ReroutePrintJobEvent) {
               writer.WriteByte(96);
            } else if (item is ReroutePrinterEvent) {
               writer.WriteByte(97);
            } else if (item is RestartTerminalsEvent) {
               writer.WriteByte(98);
            } else if (item is ReverseOrderDepositEvent) {
               writer.WriteByte(99);
            } else if (item is RunScheduledItemEvent) {
               writer.WriteByte(100);
            } else if (item is RushOrderEvent) {
               writer.WriteByte(101);
            } else if (item is SaveCardToPartyEvent) {
               writer.WriteByte(102);
            } else if (item is SaveTabEvent) {
               writer.WriteByte(103);
            } else if (item is SeatPartyEvent) {
               writer.WriteByte(104);
            } else if (item is SendOrderEvent) {
               writer.WriteByte(105);
            } else if (item is SendOrderItemsEvent) {
               writer.WriteByte(106);
            } else if (item is SendPartyEvent) {
               writer.WriteByte(107);
            } else if (item is SetPartyContactDataEvent) {
               writer.WriteByte(108);
            } else if (item is SendReminderEmailEvent) {
               writer.WriteByte(109);
            } else if (item is SendWithDestinationEvent) {
               writer.WriteByte(110);
            } else if (item is SetItemNoteEvent) {
               writer.WriteByte(111);
            } else if (item is SetDeliveryOrderEvent) {
               writer.WriteByte(112);
            } else if (item is SetFutureOrderEvent) {
               writer.WriteByte(113);
            } else if (item is SetFutureOrderParametersEvent) {
               writer.WriteByte(114);
            } else if (item is SetGuestCountEvent) {
               writer.WriteByte(115);
            } else if (item is SetLoginEvent) {
               writer.WriteByte(116);
            } else if (item is SetOrderDestinationEvent) {
               writer.WriteByte(117);
            } else if (item is SetSectionEvent) {
               writer.WriteByte(118);
            } else if (item is SetTaxExemptEvent) {
               writer.WriteByte(119);
            } else if (item is SettingsPublishedEvent) {
               writer.WriteByte(120);
            } else if (item is SplitOrderItemCombinedEvent) {
               writer.WriteByte(121);
            } else if (item is StartBreakEvent) {
               writer.WriteByte(122);
            } else if (item is SubstituteComboComponentEvent) {
               writer.WriteByte(123);
            } else if (item is StateSynchronizedEvent) {
               writer.WriteByte(124);
            } else if (item is TransferItemsEvent) {
               writer.WriteByte(125);
            } else if (item is TransferPartiesEvent) {
               writer.WriteByte(126);
            } else if (item is UnassignCustomerEvent) {
               writer.WriteByte(127);
            } else if (item is UnBumpItemEvent) {
               writer.WriteByte(128);
            } else if (item is UndoCheckoutEvent) {
               writer.WriteByte(129);
            } else if (item is UpdateCallerIdStatusEvent) {
               writer.WriteByte(130);
            } else if (item is UpdateFutureOrderEvent) {
               writer.WriteByte(131);
            } else if (item is UpdateItemAvailabilityEvent) {
               writer.WriteByte(132);
            } else if (item is UpgradeProgressEvent) {
               writer.WriteByte(133);
            } else if (item is UpdateShiftEvent) {
               writer.WriteByte(134);
            } else if (item is UpdateTableStatusEvent) {
               writer.WriteByte(135);
            } else if (item is VoidItemsEvent) {
               writer.WriteByte(136);
            } else if (item is UnassignCashDrawerEvent) {
               writer.WriteByte(137);
            } else if (item is ReassignCashDrawerEvent) {
               writer.WriteByte(138);
            } else if (item is UpdateGroupLocationNumberEvent) {
               // Jumps from 138 to 142, and later from 147 to 149, the same gaps Read leaves.
               writer.WriteByte(142);
            } else if (item is CancelTransferringPartiesEvent) {
               writer.WriteByte(143);
            } else if (item is OverrideOrderConfirmationDisplayEvent) {
               writer.WriteByte(144);
            } else if (item is RemoveModifiersEvent) {
               writer.WriteByte(145);
            } else if (item is ModifyOrderAdditionalDataEvent) {
               writer.WriteByte(146);
            } else if (item is EmployeeSettingChangedEvent) {
               writer.WriteByte(147);
            } else if (item is AddPreviousDaysKitchenOrdersEvent) {
               writer.WriteByte(149);
            } else if (item is ChangeServerEndpointEvent) {
               writer.WriteByte(150);
            } else if (item is RePrintOrderChitEvent) {
               writer.WriteByte(151);
            } else if (item is SaveManualExpoSortOrderEvent) {
               writer.WriteByte(152);
            } else if (item is ChangedOrderLaneEvent) {
               writer.WriteByte(153);
            } else if (item is AddPreviousDaysRegisterOrderEvent) {
               // Highest tag written. Keep any new type's number identical in this chain and in
               // Read's.
               writer.WriteByte(154);
            } else {
               // Reached for any EventBase subtype with no test above, including a new event class
               // that has not been added here. The exception stops the write partway through the
               // list.
               throw new InvalidDerivedTypeException();
            }

            // The body is written by the event's own serializer; Read expects it right after the
            // tag and reads it with ReadObject of the matching type.
            writer.WriteObject(item);
         }
      }
   }
}
