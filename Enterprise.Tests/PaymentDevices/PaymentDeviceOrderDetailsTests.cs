/*
 * Renders an order for the customer display and checks how quantities, modifiers, deleted entries
 * and promotions come out in the payment-device details.
 */
using System.Linq;
using Pos.State.Ordering;
using Pos.State.Ordering.Rendering;
using Syrator.Hardware.PaymentDevice.Core;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    /// <summary>The order details 033's PaymentDeviceService.UploadOrderDetails sends to the device's customer display.</summary>
    public class PaymentDeviceOrderDetailsTests
    {
        [Fact]
        public void ModifiersTakeTheirItemsQuantityAndPromotionsAreTakenOff()
        {
            var order = new Pos.State.Order { Id = 42 };
            // Quantity 3 at 4 gives an extended price of 12. The bacon modifier at 1.5 takes its
            // item's quantity of 3, giving 4.5.
            var burger = new OrderItem { Id = 1, ItemId = 9, Description = "Burger", Price = 4m, Quantity = 3 };
            burger.Modifiers.Add(new OrderItemModifier { Id = 2, ItemId = 11, Description = "Bacon", Price = 1.5m });
            order.Entries.Add(burger);
            // This entry is deleted, so the burger is the only menu item Single finds.
            order.Entries.Add(new OrderItem { Id = 3, ItemId = 10, Description = "Fries", Price = 2m, Quantity = 1, Deleted = true });
            // A promotion of 2 appears with extended price -2 and unit price 2.
            order.Promotions.Add(new OrderPromotion { Id = 5, Name = "Happy hour", Amount = 2m });

            var details = RenderableOrderFactory.CreateCustomer(order, null).ToPaymentDeviceOrderDetails();

            Assert.Equal(42, details.OrderId);
            var item = details.LineItems.Single(i => i.OrderItemType == PaymentDeviceOrderItemType.MenuItem);
            Assert.Equal("Burger", item.Description);
            Assert.Equal(12m, item.ExtendedPrice);
            Assert.Equal(4.5m, item.SubItems.Single().ExtendedPrice);
            var promotion = details.LineItems.Single(i => i.OrderItemType == PaymentDeviceOrderItemType.Promotion);
            Assert.Equal(-2m, promotion.ExtendedPrice);
            Assert.Equal(2m, promotion.UnitPrice);
        }
    }
}
