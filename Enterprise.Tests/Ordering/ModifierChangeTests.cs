using System;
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
        private class Nothing : IInterceptor
        {
            public void Intercept(IInvocation invocation) { }
        }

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
            var before = Modifiers((5, 0, false), (6, 0, true));

            Assert.False(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 0, false))));
            Assert.True(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 2, false))));
            Assert.True(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 0, false), (7, 0, false))));
            Assert.True(OrderingFunctionHelper.CheckForModifierDifferences(before, Modifiers((5, 0, true))));
        }
    }
}
