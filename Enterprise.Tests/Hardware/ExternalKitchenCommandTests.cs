using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware.External;
using Syrator.Hardware.External.Models;
using Syrator.Hardware.Kitchen.External;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// The external kitchen's command queue: commands enqueued for an order reach the kitchen
    /// server in order, on the processor's own thread.
    /// </summary>
    public class ExternalKitchenCommandTests
    {
        private sealed class RecordingKitchen : ExternalKitchenServer
        {
            public readonly List<string> Calls = new List<string>();

            public override void NewOrder(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo)
                => Calls.Add($"new {checkNumber} {destinationName} {orderName} {sendNumber}");
            public override void OrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
                => Calls.Add($"item {orderId} {orderItemId} {description} {price}");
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
            public override void SetItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId) { }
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
                processor.Enqueue(new KitchenNewOrderCommand(42, 1, 3, "Drive Thru", 7, "Ann", "Car 5", 1, false, null));
                processor.Enqueue(new KitchenOrderItemCommand(42, 1, 1, 100, "Burger", 2, 1, 0, 4.50m, 1));
                processor.Enqueue(new KitchenTotalOrderCommand(42, 4.50m, 0.36m, 4.86m));
                for (var i = 0; i < 200 && kitchen.Calls.Count < 3; i++)
                {
                    Thread.Sleep(10);
                }
            }
            finally
            {
                processor.Terminate();
            }

            Assert.Equal(new[] { "new 42 Drive Thru Car 5 1", "item 42 1 Burger 4.50", "total 42 4.86" }, kitchen.Calls);
        }
    }
}
