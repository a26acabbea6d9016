using System;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Historical;
using Pos.Settings;
using Item = Pos.Item;
using Tax = Pos.Tax;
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
        private static LocationSettings SettingsWithTenPercentTax()
        {
            var settings = new LocationSettings();
            settings.Taxes.Add(5, new Tax { Id = 5, Name = "Sales", Amount = 10m, Type = Pos.TaxType.Percentage, RoundingMethod = Pos.RoundingMethod.Nearest });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger", TaxIds = new IdList { 5 } });
            return settings;
        }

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
            Assert.All(items, i => Assert.Equal(5, Assert.Single(i.Taxes).TaxId));
            // 10% of 13.33 is 1.333, rounded to 1.33 and allocated by each item's share.
            Assert.Equal(1.33m, items.Sum(i => i.Taxes.Sum(t => t.Amount)));
            Assert.Equal(new[] { 0.50m, 0.50m, 0.33m }, items.Select(i => i.Taxes.Single().Amount).ToArray());
        }

        [Fact]
        public void JournalEntryKeepsItsEventThroughXml()
        {
            var added = new DateTime(2026, 12, 13, 11, 30, 0);
            var evt = new AddOrderEvent(Guid.NewGuid(), 900L, 900L, 12, 3, 1, 2, 5, false) { EmployeeId = 9, TerminalId = 4, Created = added };
            var entry = new JournalEntry(7, evt, 41, JournalEntryStatus.Processed, added);

            var xml = XmlSerializer.WriteObject("JournalEntry", entry);
            var read = XmlSerializer.ReadObject<JournalEntry>("JournalEntry", xml);

            Assert.Equal(7, read.Id);
            Assert.Equal(41, read.Sequence);
            Assert.Equal(JournalEntryStatus.Processed, read.Status);
            Assert.Equal(added, read.Added);
            var readEvent = Assert.IsType<AddOrderEvent>(read.Event);
            Assert.Equal(evt.OrderGuid, readEvent.OrderGuid);
            Assert.Equal(900L, readEvent.OrderId);
            Assert.Equal(12, readEvent.OrderNumber);
        }

        [Fact]
        public void PreviousDaysOrderIsMarkedWhenItCannotBeCarriedOver()
        {
            var settings = SettingsWithTenPercentTax();
            var closed = OrderOf(4.99m);
            closed.Closed = true;
            var unknownItem = OrderOf(4.99m);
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

            var history = new HistoricalOrders { ReportHelper.ConvertOrderToHistoricalOrder(Guid.Empty, new DateTime(2026, 12, 13), order) };
            var read = BinarySerializer.ReadObject<HistoricalOrders>(BinarySerializer.WriteObject(history)).Single();

            Assert.Equal(900L, read.Id);
            Assert.True(read.Closed);
            Assert.Equal(2, read.GuestCount);
            Assert.Equal(new DateTime(2026, 12, 13), read.BusinessDate);
        }
    }
}
