/*
 * Builds a register's client state by hand: terminal 2 with local printer 7, four items, and stock
 * counts on three of them. It then runs the item availability report generator, which is looked up
 * by name in the client's assembly, and checks the printer and the lines of the resulting print
 * job. The state must be assigned before the generator runs, since the report reads it.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Clients;
using Pos.State;
using Pos.Windows;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's printed reports (186): generated from the register's state and printed on its local printer.</summary>
    [Collection("The register's client")]
    public class RegisterReportTests
    {
        /// <summary>
        /// A Castle interceptor that answers every intercepted call with the delegate's result and
        /// never calls the base member.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void TheItemAvailabilityReportListsTheTrackedItemsLeftInStock()
        {
            var proxies = new ProxyGenerator();
            var state = new ClientInterface { BusinessDate = new DateTime(2026, 12, 13), CurrentTerminalId = 2 };
            // The proxy is not kept; the test relies only on constructing a PosWindowsClient with
            // this state, and every intercepted member of it returns null.
            proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null, null, NullLoggerFactory.Instance, state }, new Answer(i => null));
            // The terminal id matches CurrentTerminalId above, so the job is sent to printer 7.
            state.Terminals = new Terminals { [2] = new RegisterTerminal { Id = 2, LocalPrinterId = 7 } };
            // Soup gets no stock count (untracked), and Old is deleted even though it has a count
            // of 9 below.
            state.Items = new Items
            {
                [1] = new Item { Id = 1, Name = "Burger" }, [2] = new Item { Id = 2, Name = "Pie" },
                [3] = new Item { Id = 3, Name = "Soup" }, [4] = new Item { Id = 4, Name = "Old", IsDeleted = true }
            };
            state.GetItemState(1).QuantityAvailable = 5;
            state.GetItemState(2).QuantityAvailable = 0;
            state.GetItemState(4).QuantityAvailable = 9;

            // The generator is found by its full type name, so renaming or moving it makes GetType
            // return null and this line fail.
            var generator = (Pos.Register.Service.IReportGenerator)Activator.CreateInstance(
                typeof(ClientInterface).Assembly.GetType("Pos.Register.Service.FohItemAvailabilityReportGenerator"));
            var job = generator.GeneratePrintJob(generator.GenerateReport(null));

            // Sold-out items stay on the report; untracked (soup) and deleted ones are left out.
            Assert.Equal(7, job.PrinterId);
            // Each line pairs the item name with its quantity; Pie's 0 still appears, while Soup
            // and Old do not.
            Assert.Equal(new[] { "Burger 5", "Pie 0" }, job.Items.OfType<PrintJob.LeftAndRightLine>().Select(l => l.Left + " " + l.Right));
        }
    }
}
