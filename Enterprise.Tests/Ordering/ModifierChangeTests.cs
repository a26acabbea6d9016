/*
 * Tests two ordering helpers: the check that tells whether an item's modifiers changed, and the
 * private removal of modifiers, which reprices tiered ones. Each test first constructs the
 * register's client through a Castle class proxy whose interceptor does nothing, with a fresh
 * client interface. The second test then fills that interface's orders, items and modifier groups
 * and passes it to the removal.
 */
using System;
using System.Reflection;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Ordering;
using Xunit;

namespace Enterprise.Tests.Ordering
{
    /// <summary>
    /// The ordering layer's (182) modifier window keeps an item's new modifiers only when they
    /// differ from the old ones (OrderingFunctionHelper.CheckForModifierDifferences).
    /// </summary>
    [Collection("The register's client")]
    public class ModifierChangeTests
    {
        /// <summary>
        /// Intercepts without proceeding, so proxied virtual members run none of the client's own
        /// code.
        /// </summary>
        private class Nothing : IInterceptor
        {
            public void Intercept(IInvocation invocation) { }
        }

        /// <summary>
        /// Builds a modifier list from item, modifier code and deleted-flag triples, in the order
        /// given.
        /// </summary>
        private static OrderItemModifiers Modifiers(params (int item, int code, bool deleted)[] modifiers)
        {
            var list = new OrderItemModifiers();
            foreach (var (item, code, deleted) in modifiers)
                list.Add(new OrderItemModifier { ItemId = item, ModifierCodeId = code, Deleted = deleted });
            return list;
        }

        [Fact]
        public void AnItemsModifiersChangeOnlyWhenAnActiveModifierOrItsCodeChanges()
        {
            new ProxyGenerator().CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(Pos.Clients.TerminalType), null, null, NullLoggerFactory.Instance, new ClientInterface() }, new Nothing());
            // Item 5 is active with no code; item 6 is deleted.
            var before = Modifiers((5, 0, false), (6, 0, true));

            // Dropping the deleted modifier 6 counts as no change, since only active modifiers are
            // compared.
            Assert.False(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 0, false))));
            // Giving item 5 code 2 is a change, as are adding item 7 and deleting item 5 so that
            // no active modifier is left.
            Assert.True(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 2, false))));
            Assert.True(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 0, false), (7, 0, false))));
            Assert.True(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 0, true))));
        }

        [Fact]
        public void RemovingATieredModifierRepricesTheOnesLeftFromTheFirstTier()
        {
            var client = new ClientInterface();
            new ProxyGenerator().CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(Pos.Clients.TerminalType), null, null, NullLoggerFactory.Instance, client }, new Nothing());
            client.Orders.Add(7, new Pos.State.Order { Id = 7 });
            client.Items.Add(1, new Pos.Item { Id = 1, Name = "Pizza" });
            // The tiers price the first topping at 1.00, the second at 0.50 and the third at 0.25.
            var toppings = new Pos.ModifierGroup { Id = 2, UseTieredPricing = true };
            toppings.PriceTiers.Add(new Pos.PriceTier { Count = 1, Price = 1.00m });
            toppings.PriceTiers.Add(new Pos.PriceTier { Count = 2, Price = 0.50m });
            toppings.PriceTiers.Add(new Pos.PriceTier { Count = 3, Price = 0.25m });
            client.ModifierGroups.Add(2, toppings);
            var item = new OrderItem { OrderId = 7, ItemId = 1, Modifiers = new OrderItemModifiers() };
            // The three modifiers start priced by tier in order: 1.00, 0.50, 0.25.
            foreach (var (id, price) in new[] { (11, 1.00m), (12, 0.50m), (13, 0.25m) })
                item.Modifiers.Add(new OrderItemModifier { Id = id, ItemId = id + 10, ModifierGroupId = 2, Price = price });

            // The removal is private and static, so it is reached by reflection with the item, the
            // modifiers to remove, the client interface and null.
            var remove = typeof(OrderingFunctionHelper).GetMethod("RemoveOrderItemModifiers", BindingFlags.NonPublic | BindingFlags.Static);
            var kept = (OrderItemModifiers)remove.Invoke(null, new object[] { item, new[] { item.Modifiers[0] }, client, null });

            // Removing the 1.00 modifier leaves two, repriced from the first tier: 0.50 becomes
            // 1.00 and 0.25 becomes 0.50.
            Assert.Equal(new[] { 1.00m, 0.50m }, new[] { kept[0].Price, kept[1].Price });
        }
    }
}
