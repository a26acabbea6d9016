/*
 * Checks order calculations and order records in the state layer. Two helpers build every order:
 * SettingsWithTenPercentTax defines tax 5 at 10% with item 1 taxed by it, and OrderOf makes order
 * 900 with one quantity-1 entry per price, numbered from 1. Tax tests run a calculator over such
 * an order and read the tax lines it writes on each item, and promotion tests run OrderCalculator
 * and read the promotions it attaches. Other tests read back a journal entry or event, audit a
 * failed gift card sale, validate sending and carrying over orders, and convert orders into
 * history records.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Historical;
using Pos.Settings;
using Item = Pos.Item;
using Tax = Pos.Tax;
using Employee = Pos.Employee;
using OrderReductionPromotion = Pos.OrderReductionPromotion;
using ComboPromotion = Pos.ComboPromotion;
using ComboComponent = Pos.ComboComponent;
using ComboItem = Pos.ComboItem;
using PromotionEligibleItem = Pos.PromotionEligibleItem;
using PromotionEligibleItemGroup = Pos.PromotionEligibleItemGroup;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Historical;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Persistence;
using Pos.State.Validation.Operations;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Xunit;

namespace Enterprise.Tests.PosState
{
    /// <summary>
    /// Order state jobs through the parts' own code: taxes of an order, a journal row written and
    /// read back, a previous day's order checked before it is carried over, and a closed order
    /// kept as history.
    /// </summary>
    public class OrderStateTests
    {
        /// <summary>
        /// A percentage tax of 10 with Nearest rounding. The bracket tests start from this tax and
        /// change its rounding method, and later helpers add items to the returned settings.
        /// </summary>
        private static LocationSettings SettingsWithTenPercentTax()
        {
            var settings = new LocationSettings();
            settings.Taxes.Add(5, new Tax { Id = 5, Name = "Sales", Amount = 10m, Type = Pos.TaxType.Percentage, RoundingMethod = Pos.RoundingMethod.Nearest });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger", TaxIds = new IdList { 5 } });
            return settings;
        }

        /// <summary>
        /// Entry ids run from 1 in price order and all entries use item 1, so tests can name
        /// entries by position: OrderOf(8m, 2m) gives entries 1 and 2. Order 900, terminal 4 and
        /// owner 9 are ids that later asserts expect.
        /// </summary>
        private static Order OrderOf(params decimal[] prices)
        {
            var order = new Order { Id = 900L, TerminalId = 4, OwnerId = 9 };
            for (var i = 0; i < prices.Length; i++)
                order.Entries.Add(new OrderItem { Id = i + 1, ItemId = 1, Quantity = 1, Price = prices[i] });
            return order;
        }

        [Fact]
        public void TaxOfAnOrderIsSpreadOverItsItemsToTheCent()
        {
            var order = OrderOf(4.99m, 5.01m, 3.33m);

            new TaxCalculator(order, SettingsWithTenPercentTax(), 50.0160m).Execute();

            var items = order.Entries.GetItems(GetItemOptions.Active).ToList();
            // Every active item gets exactly one tax line, and that line is for tax 5.
            Assert.All(items, i => Assert.Equal(5, Assert.Single(i.Taxes).TaxId));
            // 10% of 13.33 is 1.333, rounded to 1.33 and allocated by each item's share.
            Assert.Equal(1.33m, items.Sum(i => i.Taxes.Sum(t => t.Amount)));
            // The item shares are 0.499, 0.501 and 0.333. They round to 0.50, 0.50 and 0.33, which
            // already sum to the order's 1.33, so no cent has to be moved.
            Assert.Equal(new[] { 0.50m, 0.50m, 0.33m }, items.Select(i => i.Taxes.Single().Amount).ToArray());
        }

        [Fact]
        public void BracketTaxOfAnOrderIsSpreadOverItsItemsToTheCent()
        {
            var settings = SettingsWithTenPercentTax();
            var tax = settings.Taxes[5];
            tax.RoundingMethod = Pos.RoundingMethod.Bracket;
            tax.NonRepeatingTaxBrackets.Add(new Pos.TaxBracket { Id = 1, From = 0m, To = 1.50m, TaxAmount = 0.10m });
            // The second bracket starts at 1.51, so each 1.00 item falls in the first bracket and
            // the 2.00 order total falls in the second.
            tax.NonRepeatingTaxBrackets.Add(new Pos.TaxBracket { Id = 2, From = 1.51m, To = 5.00m, TaxAmount = 0.50m });
            var order = OrderOf(1.00m, 1.00m);

            // The calculator is built through TaxCalculatorFactory, so the one under test is
            // whichever calculator the factory picks for these settings.
            TaxCalculatorFactory.Instance.CreateOrderCalculator(order, settings, 50.0160m).Execute();

            // The order's 2.00 is taxed 0.50 while each 1.00 item alone is taxed 0.10, so the
            // other 0.30 goes round both items a cent at a time.
            var items = order.Entries.GetItems(GetItemOptions.Active).ToList();
            // Each item starts at 0.10 and receives 0.15 of the remaining 0.30, giving 0.25 + 0.25
            // = 0.50, the order's bracket tax.
            Assert.Equal(new[] { 0.25m, 0.25m }, items.Select(i => i.Taxes.Single().Amount).ToArray());
        }

        [Fact]
        public void BracketTaxAboveItsLastBracketAddsNoTax()
        {
            var settings = SettingsWithTenPercentTax();
            var tax = settings.Taxes[5];
            tax.RoundingMethod = Pos.RoundingMethod.Bracket;
            tax.NonRepeatingTaxBrackets.Add(new Pos.TaxBracket { Id = 1, From = 0m, To = 5.00m, TaxAmount = 0.50m });
            // 6.00 lies past the only bracket, which ends at 5.00.
            var order = OrderOf(6.00m);

            // No repeating brackets: an amount past the table finds no bracket and is not taxed.
            TaxCalculatorFactory.Instance.CreateOrderCalculator(order, settings, 50.0160m).Execute();

            // The tax's 10% Amount is not used as a fallback here. It would give 0.60, but the
            // total must be 0.
            Assert.Equal(0m, order.Entries.GetItems(GetItemOptions.Active).Sum(i => i.Taxes.Sum(t => t.Amount)));
        }

        private static LocationSettings HalfPriceBurgerSettings(bool requiresSoda)
        {
            var settings = SettingsWithTenPercentTax();
            settings.Items.Add(2, new Item { Id = 2, Name = "Soda", TaxIds = new IdList { 5 } });
            // Half off item 1, applied automatically. Qualify is set only when the promotion must
            // wait for a soda.
            var half = new OrderReductionPromotion { Id = 3, Name = "Half burger", Active = true, AutomaticallyApply = true, ReductionType = Pos.OrderReductionType.Percentage, Amount = 50m, Qualify = requiresSoda };
            half.DiscountedItemGroups.Add(new PromotionEligibleItemGroup { EligibleItems = { new PromotionEligibleItem { ItemId = 1 } } });
            if (requiresSoda)
                half.Qualifications.Add(new Qualification { Type = Pos.QualificationType.ItemQuantity, Amount = 1, Items = { new QualificationItem { ItemId = 2 } } });
            settings.Promotions.Add(3, half);
            return settings;
        }

        private static Order BurgerAndSoda(int sodaItemId)
        {
            var order = OrderOf(8m, 2m);
            // The second entry becomes the given item. A value of 2 makes it a soda, and 1 makes
            // it a second burger, which does not meet the soda qualification.
            order.Entries.Cast<OrderItem>().Last().ItemId = sodaItemId;
            return order;
        }

        [Fact]
        public void AutomaticOrderReductionDiscountsOnlyItsItems()
        {
            var order = BurgerAndSoda(2);

            new OrderCalculator(order, false, HalfPriceBurgerSettings(false), DateTime.Now, null, DateTime.Today).Execute();

            var applied = Assert.Single(order.Promotions);
            Assert.True(applied.IsSystemApplied);
            Assert.Equal(new[] { 1 }, applied.OrderItemIds.ToArray());
            // 50% of the 8.00 burger gives 4.00, and the 2.00 soda gets no share of the reduction.
            Assert.Equal(4m, applied.Amount);
            Assert.Empty(order.Entries.Cast<OrderItem>().Last().Promotions);
        }

        [Fact]
        public void AutomaticOrderReductionWaitsForItsQualifyingItem()
        {
            var withSoda = BurgerAndSoda(2);
            var withoutSoda = BurgerAndSoda(1);

            // Each order gets its own settings object from a separate helper call.
            foreach (var order in new[] { withSoda, withoutSoda })
                new OrderCalculator(order, false, HalfPriceBurgerSettings(true), DateTime.Now, null, DateTime.Today).Execute();

            var applied = Assert.Single(withSoda.Promotions);
            // The soda is entry 2, so the promotion records it as the entry that met its
            // qualification.
            Assert.Equal(new[] { 2 }, applied.RequiredOrderItemIds.ToArray());
            // Two burgers with no soda get no discount at all.
            Assert.Empty(withoutSoda.Promotions);
        }

        [Fact]
        public void ComboQualificationCountsOnlyItsOwnItems()
        {
            var settings = SettingsWithTenPercentTax();
            settings.Items.Add(2, new Item { Id = 2, Name = "Soda", TaxIds = new IdList { 5 } });
            settings.Items.Add(3, new Item { Id = 3, Name = "Fries", TaxIds = new IdList { 5 } });
            var meal = new ComboPromotion { Id = 4, Name = "Meal", Active = true, AutomaticallyApply = true, Qualify = true, Price = 8m };
            meal.Components.Add(new ComboComponent { Id = 1, Items = { new ComboItem { Id = 1, ItemId = 1 } } });
            meal.Qualifications.Add(new Qualification { Id = 1, Type = Pos.QualificationType.ItemQuantity, Amount = 1, Items = { new QualificationItem { ItemId = 2 } } });
            meal.Qualifications.Add(new Qualification { Id = 2, Type = Pos.QualificationType.ItemQuantity, Amount = 1, Items = { new QualificationItem { ItemId = 3 } } });
            settings.Promotions.Add(4, meal);
            var order = OrderOf(8m, 8m, 2m, 3m, 3m);
            var items = order.Entries.Cast<OrderItem>().ToList();
            // Entries 1 and 2 are burgers at 8.00, entry 3 is the soda, and entries 4 and 5 are
            // fries.
            items[2].ItemId = 2;
            items[3].ItemId = items[4].ItemId = 3;

            // The two burgers could form two meals and the two fries meet the fries qualification
            // twice, but the single soda meets the soda qualification once, so only one combo is
            // applied.
            new OrderCalculator(order, false, settings, DateTime.Now, null, DateTime.Today).Execute();

            // One soda: the second burger's soda qualification is not met by a fries.
            Assert.Single(order.Promotions);
        }

        [Fact]
        public void JournalEntryKeepsItsEventThroughXml()
        {
            var added = new DateTime(2026, 12, 13, 11, 30, 0);
            // Order id 900 and order number 12 are the values the read-back asserts expect from
            // this event.
            var evt = new AddOrderEvent(Guid.NewGuid(), 900L, 900L, 12, 3, 1, 2, 5, false) { EmployeeId = 9, TerminalId = 4, Created = added };
            // Entry id 7 and sequence 41 must come back through the XML along with the status and
            // the added time.
            var entry = new JournalEntry(7, evt, 41, JournalEntryStatus.Processed, added);

            var xml = XmlSerializer.WriteObject("JournalEntry", entry);
            var read = XmlSerializer.ReadObject<JournalEntry>("JournalEntry", xml);

            Assert.Equal(7, read.Id);
            Assert.Equal(41, read.Sequence);
            Assert.Equal(JournalEntryStatus.Processed, read.Status);
            Assert.Equal(added, read.Added);
            // The event is read back as an AddOrderEvent, so the XML keeps the event's concrete
            // type and not just its base type.
            var readEvent = Assert.IsType<AddOrderEvent>(read.Event);
            Assert.Equal(evt.OrderGuid, readEvent.OrderGuid);
            Assert.Equal(900L, readEvent.OrderId);
            Assert.Equal(12, readEvent.OrderNumber);
        }

        [Fact]
        public void OldJournalEventIsReadWithItsAddressConverted()
        {
            var evt = new SetDeliveryOrderEvent { OrderId = 900L, OrderNumber = 12, Address = new CustomerAddress { Id = 2, Address1 = "1 Main St", State = "tx", Type = AddressType.Home } };
            // The event was never given a sequence, so the 41 in the result is taken from the last
            // argument of ReadEventFromXml.
            var current = StatePersister.ReadEventFromXml(StatePersister.WriteEventToXml(evt), Guid.Empty, 4, 41);
            Assert.Equal(AddressType.Home, Assert.IsType<SetDeliveryOrderEvent>(current).Address.Type);
            Assert.Equal(41, current.Sequence);

            // Before 20.0 addresses carried no country: reading derives it from the state.
            var oldXml = StatePersister.WriteEventToXml(evt).Replace("FormatVersion=\"50.0160\"", "FormatVersion=\"19.0\"");
            // A different sequence, 42, shows that each read takes its sequence from the call.
            var old = (SetDeliveryOrderEvent)StatePersister.ReadEventFromXml(oldXml, Guid.Empty, 4, 42);

            // The rest of the address is kept as written; only Country is filled in by the read.
            Assert.Equal("US", old.Address.Country);
            Assert.Equal("1 Main St", old.Address.Address1);
            Assert.Equal(12, old.OrderNumber);
        }

        [Fact]
        public void FailedGiftCardSaleIsAuditedWithTheLastFourDigits()
        {
            var info = new Syrator.Credit.GiftCardTransactionInfo { ReferenceNumber = "R1" };
            info.AdditionalData["NonCashAdjustmentAmount"] = "0.35";
            Pos.Auditing.GiftCardAudit logged = null;

            // The full card number goes in, and the audit keeps only its last four digits.
            var audit = GiftCardAuditHelper.CreateAudit("Register 4", "Pat", OrderOf(10m), "6006491234567890", Syrator.Credit.MerchantAccountType.Default, Pos.Auditing.GiftCardAuditEventType.Sale, 10m, info, true);
            // Finishing with an exception marks the audit failed, puts the exception message and
            // the reference number into Details, and passes the audit to the callback.
            GiftCardAuditHelper.FinalizeAudit(audit, new InvalidOperationException("Declined"), info, a => logged = a);

            Assert.Same(audit, logged);
            Assert.Equal("7890", audit.CardNumber);
            Assert.Equal(900L, audit.OrderId);
            // The 0.35 comes from the string stored in the info's AdditionalData, parsed to a
            // decimal.
            Assert.Equal(0.35m, audit.NonCashAdjustmentAmount);
            Assert.Equal(Pos.Auditing.GiftCardAuditResult.Fail, audit.Result);
            // Details is the exception message, then "; RefNo: ", then the transaction's reference
            // number.
            Assert.Equal("Declined; RefNo: R1", audit.Details);
        }

        [Fact]
        public void SendingAnOrderIsValidatedAgainstTheState()
        {
            var state = new DataSet();
            state.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat" });
            state.Orders.Add(OrderOf(4.99m));
            // The same DataSet fills both arguments of the factory.
            var validators = new OperationValidatorFactory(state, state);

            // Employee 9 exists but has no shift and order 900 exists, so the error is about
            // clocking in.
            var notClockedIn = Assert.Throws<Pos.State.Validation.StateValidationException>(() => validators.CreateOrderSendValidator(900L, 9).Execute());
            // Order 901 is not in the state, so the error is OrderNotFound.
            var unknownOrder = Assert.Throws<Pos.State.Validation.StateValidationException>(() => validators.CreateOrderSendValidator(901L, 0).Execute());

            Assert.Equal(Pos.State.Validation.StateValidationErrorCode.EmployeeNotClockedIn, notClockedIn.ErrorCode);
            Assert.Equal(Pos.State.Validation.StateValidationErrorCode.OrderNotFound, unknownOrder.ErrorCode);
        }

        [Fact]
        public void PreviousDaysOrderIsMarkedWhenItCannotBeCarriedOver()
        {
            var settings = SettingsWithTenPercentTax();
            var closed = OrderOf(4.99m);
            closed.Closed = true;
            var unknownItem = OrderOf(4.99m);
            // Item 77 is not defined in the settings.
            unknownItem.Entries.Cast<OrderItem>().First().ItemId = 77;

            foreach (var order in new[] { closed, unknownItem })
                new AddPreviousDaysRegisterOrderValidator(settings, new PersistedRegisterOrder { PersistedOrder = order }, NullLoggerFactory.Instance).Execute();

            Assert.False(string.IsNullOrEmpty(closed.GetAdditionalDataValue("PersistedOrderErrors")));
            Assert.False(string.IsNullOrEmpty(unknownItem.GetAdditionalDataValue("PersistedOrderErrors")));
        }

        [Fact]
        public void ClosedOrderIsKeptAsHistory()
        {
            var order = OrderOf(4.99m, 5.01m);
            order.Closed = true;
            order.CoverCount = 2;
            // A loyalty plug-in's reward, and a gift card paid through the external processor (as 124's redirector applies it).
            order.Discounts.Add(new OrderDiscount { Id = 1, DiscountId = 5, Amount = 1m, Source = Pos.State.Ordering.DiscountSource.LoyaltyAward });
            order.Payments.Add(new GiftCardPayment(1, 3, 1, 9m, 0m, "A1", "R1", new DateTime(2026, 12, 13), DateTime.Now, "6006", 0m, 9, Syrator.Credit.MerchantAccountType.Credit,
                true, 0, null, null, null, null, Pos.State.Ordering.PaymentSource.ExternalProcessor));

            // The business date is passed to ConvertOrderToHistoricalOrder, and the list then
            // makes a binary round trip so the asserts read the stored form.
            var history = new HistoricalOrders { ReportHelper.ConvertOrderToHistoricalOrder(Guid.Empty, new DateTime(2026, 12, 13), order) };
            var read = BinarySerializer.ReadObject<HistoricalOrders>(BinarySerializer.WriteObject(history)).Single();

            Assert.Equal(900L, read.Id);
            Assert.True(read.Closed);
            // The order's CoverCount becomes the history record's GuestCount.
            Assert.Equal(2, read.GuestCount);
            Assert.Equal(new DateTime(2026, 12, 13), read.BusinessDate);
            Assert.Equal(Pos.Historical.DiscountSource.LoyaltyAward, read.Discounts.Single().Source);
            // The loyalty discount keeps its source, while the payment made through the external
            // processor is stored with the Default source.
            Assert.Equal(Pos.Historical.PaymentSource.Default, read.Payments.Single().Source);
        }

        [Fact]
        public void PaymentAmountIsSetWithoutTouchingItsOpenChange()
        {
            // 20.00 tendered in cash with 3.00 change still open, then the amount set to 15.00.
            var payment = new CashPayment(1, 1, 1, 20m, 0m, new DateTime(2026, 12, 13), DateTime.Now, 9);
            IEditablePayment editable = payment;
            // The change is set first, so the asserts can show that setting the amount leaves it
            // alone.
            editable.SetChange(3m, DateTime.Now);

            editable.SetAmount(15m);

            // Amount goes from 20.00 to 15.00 while Change stays at 3.00.
            Assert.Equal(15m, payment.Amount);
            Assert.Equal(3m, payment.Change);
        }

        [Fact]
        public void DeletedItemPromotionsAreLeftOutOfHistory()
        {
            var order = OrderOf(4.99m);
            var card = new OrderGiftCard { Id = 2, OrderId = 900L, Price = 10m };
            order.Entries.Add(card);
            // Both entries carry only deleted promotions, one on an item and one on a gift card.
            order.Entries.OfType<OrderItem>().Single().Promotions.Add(new OrderItemPromotion { Id = 1, OrderPromotionId = 1, Amount = 1m, Deleted = true });
            card.Promotions.Add(new OrderItemPromotion { Id = 2, OrderPromotionId = 1, Amount = 1m, Deleted = true });

            var history = ReportHelper.ConvertOrderToHistoricalOrder(Guid.Empty, new DateTime(2026, 12, 13), order);

            // The item becomes a HistoricalItem and the gift card a HistoricalOrderGiftCard, and
            // neither keeps any promotions.
            Assert.Empty(history.Items.OfType<HistoricalItem>().Single().Promotions);
            Assert.Empty(history.Items.OfType<HistoricalOrderGiftCard>().Single().Promotions);
        }
    }
}
