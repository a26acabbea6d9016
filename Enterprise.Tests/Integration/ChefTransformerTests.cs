/*
 * Turns a closed register order into the historical order the ETL extraction produces, then runs
 * that extraction through TransformationProxy to get the transaction log, checking totals, ids and
 * product codes on each side. Location settings come from a Castle DynamicProxy over
 * ILocationSettings, whose interceptor answers every property getter with no settings object
 * behind it.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using Chef.Transformer.Chef;
using Pos;
using Pos.Settings;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>The Chef transformer (079/080): a closed order of the register's state turned into Chef's historical order and its transaction log.</summary>
    public class ChefTransformerTests
    {
        /// <summary>
        /// Answers the Items and Destinations getters with one burger under id 100 and one
        /// destination under id 3, the ids the order uses; every other member returns a new
        /// instance of its return type.
        /// </summary>
        private class Settings : IInterceptor
        {
            public void Intercept(IInvocation i)
            {
                switch (i.Method.Name)
                {
                    case "get_Items": i.ReturnValue = new Items { [100] = new Pos.Item { Id = 100, Name = "Burger", Description = "Burger", Plu = "4711", Price = 4.50m } }; break;
                    case "get_Destinations": i.ReturnValue = new Destinations { [3] = new Pos.Destination { Id = 3, Name = "Dine In" } }; break;
                    // Activator.CreateInstance needs the return type to have a parameterless
                    // constructor.
                    default: i.ReturnValue = Activator.CreateInstance(i.Method.ReturnType); break;
                }
            }
        }

        [Fact]
        public void AClosedOrderBecomesAHistoricalOrderAndItsTransactionLog()
        {
            var order = new Pos.State.Order { Id = 42L, Number = 7, DestinationId = 3, OpenTime = DateTime.Now.AddMinutes(-5), CloseTime = DateTime.Now };
            order.Entries.Add(new Pos.State.Ordering.OrderItem { Id = 1, ItemId = 100, Quantity = 1, Price = 4.50m, Description = "Burger" });
            order.Entries.Add(new Pos.State.Ordering.OrderItem { Id = 2, ItemId = 100, Quantity = 1, Price = 4.50m, Description = "Burger" });
            // The third burger is voided, so it counts in neither the subtotal nor the carried
            // items.
            order.Entries.Add(new Pos.State.Ordering.OrderItem { Id = 3, ItemId = 100, Quantity = 1, Price = 4.50m, Description = "Burger", Voided = true });
            // The subtotal is two live burgers at 4.50 each, which is 9.
            order.UpdateSubTotal(order.Version);

            var historical = ETLDataGenerator.CreateETLExtractedData(order).Order;
            Assert.Equal(42L, historical.Id);
            Assert.Equal(9m, historical.SubTotal);
            // Only the live items of a sale are carried over.
            Assert.Equal(new[] { 1, 2 }, historical.Items.Select(i => i.Id));

            var settings = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ILocationSettings>(new Settings());
            // A second extraction from the same order feeds the transformer.
            var log = new TransformationProxy(settings, Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance).TransformData(ETLDataGenerator.CreateETLExtractedData(order));
            Assert.Equal(42L, log.sale_id);
            Assert.Equal(7, log.order_number);
            Assert.Equal(0, log.is_overring);
            // The voided item is not reported as a deleted item.
            Assert.Equal(0, log.deleted_items);
            // Each product carries the item's Plu as its product id, found through item id 100 in
            // the intercepted settings.
            Assert.All(log.products, p => Assert.Equal("4711", p.product_id));
            Assert.Equal(9m, log.products.Sum(p => p.amount));
        }
    }
}
