/*
 * Checks that kitchen commands reach an external kitchen server in the order they were enqueued.
 * Commands go either straight through the command processor or through the kitchen manager, which
 * turns register orders and events into commands. A recording server turns the calls the tests
 * care about into short strings, and each test compares that list with the expected sequence.
 * Because delivery happens on the processor's own thread, every test polls the list for about two
 * seconds before asserting, and stops the processor or manager with Terminate. The manager's
 * settings come from an integration settings factory fed by an in-memory store and a feature flag
 * service that reports every flag off.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware.External;
using Syrator.Hardware.External.Models;
using Syrator.Hardware.Kitchen.External;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// The external kitchen's command queue: commands enqueued for an order reach the kitchen
    /// server in order, on the processor's own thread.
    /// </summary>
    public class ExternalKitchenCommandTests
    {
        /// <summary>
        /// Only NewOrder, OrderItem, TotalOrder and SetItemNote record anything. Every other
        /// override is empty or returns true, so unrelated calls leave no trace in the list.
        /// </summary>
        private sealed class RecordingKitchen : ExternalKitchenServer
        {
            /// <summary>
            /// Each entry is one recorded call, in the order the kitchen server received it.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Records check number, destination name, order name and send number, the fields the
            /// tests vary between the direct and manager paths.
            /// </summary>
            public override void NewOrder(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo)
                => Calls.Add($"new {checkNumber} {destinationName} {orderName} {sendNumber}");
            /// <summary>
            /// Records the order id, the item's id on the order, its description and its price.
            /// </summary>
            public override void OrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
                => Calls.Add($"item {orderId} {orderItemId} {description} {price}");
            /// <summary>
            /// Records only the order id and the total, not the subtotal or the tax.
            /// </summary>
            public override void TotalOrder(int orderId, decimal subtotal, decimal tax, decimal total)
                => Calls.Add($"total {orderId} {total}");

            public override void Initialize(ExternalKitchenSettings settings) { }
            public override bool IsInitialized() => true;
            public override void CancelOrder(int orderId) { }
            public override void RemoveCheck(int orderId) { }
            public override void CloseOrder(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change) { }
            public override void DeleteItem(int orderId, int sendNumber, int orderItemId) { }
            public override void NewCourse(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo) { }
            public override void OrderChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort) { }
            public override void ModifiedChildComboItemToOrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort) { }
            public override void ModifiedOrderItemToChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort) { }
            public override void ModifyItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId) { }
            public override void OrderParentComboItem(int orderId, int sendNumber, int orderItemModiferId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort) { }
            public override void OrderItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort) { }
            public override void OrderModifiedItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort) { }
            public override void PerformEndOfDay() { }
            public override void Shutdown() { }
            /// <summary>
            /// There is no space between parentId and description. In the last test, parentId 1 and
            /// the note together render as 1 No onions, so the description arrives with a leading
            /// space.
            /// </summary>
            public override void SetItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId)
                => Calls.Add($"note {orderId} {parentId}{description}");
            public override void SetName(int orderId, string name) { }
            public override void SetDestination(int orderId, int destinationId, string destinationName) { }
        }

        [Fact]
        public void SendsAnOrderToTheKitchenInOrder()
        {
            var kitchen = new RecordingKitchen();
            var processor = new CommandProcessor(NullLogger.Instance, kitchen);
            try
            {
                // Check number 42, terminal 1, destination 3 named Drive Thru, employee 7, order
                // name Car 5, send number 1, not training, and no future-order info. Only some of
                // these reach the recorded string.
                processor.Enqueue(new KitchenNewOrderCommand(42, 1, 3, "Drive Thru", 7, "Ann", "Car 5", 1, false, null));
                processor.Enqueue(new KitchenOrderItemCommand(42, 1, 1, 100, "Burger", 2, 1, 0, 4.50m, 1));
                processor.Enqueue(new KitchenTotalOrderCommand(42, 4.50m, 0.36m, 4.86m));
                // Polls every 10 ms for at most 200 rounds, about two seconds, and stops as soon
                // as three calls are recorded. The assertion after Terminate reports any
                // shortfall.
                for (var i = 0; i < 200 && kitchen.Calls.Count < 3; i++)
                {
                    Thread.Sleep(10);
                }
            }
            finally
            {
                // Runs in finally so the processor's thread is stopped even if an enqueue throws.
                processor.Terminate();
            }

            // A decimal keeps the scale it was written with, so 4.50m is recorded as 4.50 rather
            // than 4.5.
            Assert.Equal(new[] { "new 42 Drive Thru Car 5 1", "item 42 1 Burger 4.50", "total 42 4.86" }, kitchen.Calls);
        }

        [Fact]
        public void CommandsQueuedBeforeTerminateStillReachTheKitchen()
        {
            var kitchen = new RecordingKitchen();
            var processor = new CommandProcessor(NullLogger.Instance, kitchen);
            processor.Enqueue(new KitchenNewOrderCommand(43, 1, 3, "Drive Thru", 7, "Ann", "Car 6", 1, false, null));
            processor.Enqueue(new KitchenOrderItemCommand(43, 1, 1, 100, "Burger", 2, 1, 0, 4.50m, 1));
            processor.Enqueue(new KitchenTotalOrderCommand(43, 4.50m, 0.36m, 4.86m));
            // Terminate comes straight after the enqueues, possibly before any command has run.
            // The polling afterwards shows the queued commands are still delivered rather than
            // dropped.
            processor.Terminate();
            for (var i = 0; i < 200 && kitchen.Calls.Count < 3; i++)
            {
                Thread.Sleep(10);
            }

            Assert.Equal(new[] { "new 43 Drive Thru Car 6 1", "item 43 1 Burger 4.50", "total 43 4.86" }, kitchen.Calls);
        }

        [Fact]
        public void TheRegistersFirstSendOpensTheOrderOnTheKitchenWithItsItemsAndTotal()
        {
            // Destination 3 and item 100 supply the names Drive Thru and Burger. The order item
            // itself carries no description, so the recorded strings can only get these names from
            // the settings.
            var settings = new Pos.Settings.LocationSettings();
            settings.Destinations.Add(3, new Pos.Destination { Id = 3, Name = "Drive Thru" });
            settings.Items.Add(100, new Pos.Item { Id = 100, Name = "Burger", VideoGroupId = 2 });
            var integration = new IntegrationSettingsFactory(NullLogger.Instance, new KitchenStore(), new NoFlags());
            // Reads the store's JSON, so the manager built next sees an external kitchen that is
            // switched on.
            integration.InitializeSettings();
            var manager = new ExternalKitchenManager(integration);
            var kitchen = new RecordingKitchen();
            // Passing the recording kitchen as the server means the manager's commands land in its
            // Calls list.
            manager.Initialize(settings, NullLogger.Instance, kitchenServer: kitchen);
            var order = new Pos.State.Order { Id = 42L, DestinationId = 3 };
            var burger = new Pos.State.Ordering.OrderItem { Id = 1, ItemId = 100, Quantity = 1, Price = 4.50m };
            order.Entries.Add(burger);
            try
            {
                manager.TotalOrder(settings, order, new Pos.State.Ordering.OrderItems { burger }, 1, 7, "Car 5", 1);
                for (var i = 0; i < 200 && kitchen.Calls.Count < 3; i++)
                {
                    Thread.Sleep(10);
                }
            }
            finally
            {
                manager.Terminate();
            }

            // On this path the new-order send number is recorded as 0, not 1. The total is
            // whatever the order computes from its entries, so it is taken from order.Total rather
            // than written out.
            Assert.Equal(new[] { "new 42 Drive Thru Car 5 0", "item 42 1 Burger 4.50", $"total 42 {order.Total}" }, kitchen.Calls);
        }

        [Fact]
        public void AnOnTheFlyNoteWithNoPreEventStateReachesTheKitchen()
        {
            // The terminal 1 data set holds both the item and the order. No earlier event state is
            // given to ProcessEvent, whose last argument is null.
            var client = new Pos.State.DataSet { Context = new Terminal1() };
            client.Items.Add(100, new Pos.Item { Id = 100, Name = "Burger", VideoGroupId = 2 });
            var order = new Pos.State.Order { Id = 42L };
            order.Entries.Add(new Pos.State.Ordering.OrderItem { Id = 1, ItemId = 100, Quantity = 1, Price = 4.50m });
            client.Orders.Add(order.Id, order);
            // OnTheFly set to true writes OnTheFlyEnabled as true into the stored JSON.
            var integration = new IntegrationSettingsFactory(NullLogger.Instance, new KitchenStore { OnTheFly = true }, new NoFlags());
            integration.InitializeSettings();
            var manager = new ExternalKitchenManager(integration);
            var kitchen = new RecordingKitchen();
            manager.Initialize(client, NullLogger.Instance, kitchenServer: kitchen);
            try
            {
                // The note targets order 42, entry 1, and carries terminal 1 to match the data
                // set's context.
                manager.ProcessEvent(new Pos.State.Events.SetItemNoteEvent(42L, 1, "No onions") { TerminalId = 1 }, client, null);
                for (var i = 0; i < 200 && kitchen.Calls.Count < 1; i++)
                {
                    Thread.Sleep(10);
                }
            }
            finally
            {
                manager.Terminate();
            }

            Assert.Equal(new[] { "note 42 1 No onions" }, kitchen.Calls);
        }

        private class Terminal1 : Pos.State.IDataSetContext
        {
            public int EmployeeId => 7;
            public int TerminalId => 1;
        }

        /// <summary>Feature flags all off.</summary>
        private class NoFlags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName) => false;
        }

        /// <summary>The integration settings store, holding a ZENMEREX kitchen that is switched on (on the fly when asked).</summary>
        private class KitchenStore : IRepository<string, InStoreSettings<string>>
        {
            /// <summary>
            /// Read on every GetById call, so it must be set before InitializeSettings reads the
            /// store.
            /// </summary>
            public bool OnTheFly;
            /// <summary>
            /// Every id gets the same JSON: an external kitchen of type 1, with only
            /// OnTheFlyEnabled following the field.
            /// </summary>
            public InStoreSettings<string> GetById(string id) => new InStoreSettings<string> { Value = "{\"locationSettings\":{\"externalKitchen\":{\"ExternalKitchenType\":1,\"OnTheFlyEnabled\":" + (OnTheFly ? "true" : "false") + "}}}" };
            public InStoreSettings<string> GetById(string id, JsonSerializerSettings customSerializationSettings) => GetById(id);
            /// <summary>
            /// The remaining members throw NotSupportedException, so any use of them fails the test
            /// instead of quietly returning nothing.
            /// </summary>
            public int Delete(string id) => throw new NotSupportedException();
            public int DeleteAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll(JsonSerializerSettings customSerializationSettings) => throw new NotSupportedException();
            public void Insert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public int Update(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public void Upsert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
        }
    }
}
