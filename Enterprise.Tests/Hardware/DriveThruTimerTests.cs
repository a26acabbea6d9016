/*
 * Exercises the drive-thru timer from configuration to network. A data set for terminal 4 gets
 * timer options pointing at a loopback TCP listener on a free port, and the factory picks the
 * timer implementation from those options. A new-order event for order 900 then makes the timer
 * connect and write the order as JSON. The test reads that connection to its end and looks for the
 * order id, its open state and the item description.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Syrator.Hardware;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// The drive-thru timer: the factory loads the HyperActive plug-in from DriveThruTimer\ beside
    /// Enterprise.dll, and a new-order event sends the order to the display's address (a loopback
    /// listener here).
    /// </summary>
    [Collection("Run apart")] // the plug-in reads process-wide client state that parallel tests set
    public class DriveThruTimerTests
    {
        /// <summary>
        /// Makes the data set act as terminal 4, matching the order's TerminalId and the terminal
        /// id passed to the factory.
        /// </summary>
        private class Terminal4 : IDataSetContext
        {
            public int EmployeeId => 9;
            public int TerminalId => 4;
        }

        [Fact]
        public void PluginLoadedByTheFactorySendsANewOrderToTheDisplay()
        {
            // Overwrites any logger factory already in the process-wide provider, so this test
            // does not depend on what other tests registered.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // the options are filled in.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var state = new DataSet { Context = new Terminal4() };
                var timerOptions = state.Options.System.DriveThruTimer;
                timerOptions.Model = DriveThruTimerModel.Hyperactive;
                timerOptions.IpAddress = "127.0.0.1";
                timerOptions.IpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                var order = new Order { Id = 900L, TerminalId = 4 };
                order.Entries.Add(new OrderItem { Id = 1, ItemId = 1, Quantity = 1, Price = 3m, Description = "Burger" });
                state.Orders.Add(order.Id, order);

                var timer = DriveThruTimerFactory.GetDriveThruTimer(state, 4);
                Assert.Equal("HyperActiveDriveThruTimer", timer?.GetType().Name);
                // The event names order 900, the key under which the order was added to
                // state.Orders; the remaining arguments are zeros and an empty Guid.
                timer.UpdateDriveThruTimer(new NewOrderEvent(Guid.NewGuid(), 900L, 0, Guid.Empty, 0), state);

                // Accepting starts only after the update, so the timer's connection may already be
                // waiting in the listener's backlog. The 5 second wait bounds a timer that never
                // connects.
                var accepted = listener.AcceptTcpClientAsync();
                Assert.True(accepted.Wait(5000), "the display was not called");
                using (var client = accepted.Result)
                {
                    // ReadToEnd returns only once the timer closes its side of the connection, so
                    // the whole message is in hand before the checks.
                    var json = new StreamReader(client.GetStream()).ReadToEnd();
                    Assert.Contains("\"OrderId\":900", json);
                    Assert.Contains("\"State\":\"Open\"", json);
                    Assert.Contains("Burger", json);
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
