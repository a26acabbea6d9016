using System;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Exceptions;
using Pos.Register;
using Pos.Register.Service;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Enums;
using Pos.Windows.Service;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's end of day, as its start registers it (IEndOfDayService) and its scheduled
    /// end-of-day item runs it.
    /// </summary>
    [Collection("Run apart")] // a register client of its own
    public class EndOfDayTests
    {
        [Fact]
        public void EndOfDayIsRefusedWhileAnOrderIsOpen()
        {
            var state = new ClientInterface { BusinessDate = DateTime.Today, CurrentTerminalId = 2, LocationId = Guid.NewGuid() };
            new RegisterClient(Guid.NewGuid(), "Register", null, null, NullLoggerFactory.Instance, state);
            var order = new Order { Id = 42L, TerminalId = 2 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Price = 4m, Quantity = 1 });
            state.Orders.Add(42L, order);
            IEndOfDayService endOfDay = new RegisterEndOfDayService(NullLogger<IEndOfDayService>.Instance);

            Assert.Throws<OpenOrdersAtEodException>(() => endOfDay.Run(false, false, 1));
            Assert.Equal(EndOfDayStatus.Idle, endOfDay.Status);
        }
    }
}
