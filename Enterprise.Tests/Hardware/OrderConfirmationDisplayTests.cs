using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Ordering.OrderConfirmationDisplay;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Hardware;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// The order-confirmation displays: 029's factory loads each plug-in from
    /// OrderConfirmationDisplay\ beside Enterprise.dll, and the register's in-store display
    /// forwards a new-order event of this terminal to it; the device is played on loopback TCP or
    /// a serial pair.
    /// </summary>
    [Collection("Run apart")] // the factory reads the process's one settings service
    public class OrderConfirmationDisplayTests
    {
        private class Answer : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = null;
        }

        /// <summary>Loads the display through the factory as the register does and sends it a new order.</summary>
        private static Syrator.Hardware.Interfaces.IOrderConfirmationDisplay LoadAndSendNewOrder(OrderConfirmationDisplayOptions options, Action<Syrator.Hardware.Interfaces.IOrderConfirmationDisplay> beforeUpdate = null)
        {
            var proxies = new ProxyGenerator();
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var integration = new IntegrationSettingsFactory(NullLogger.Instance, proxies.CreateInterfaceProxyWithoutTarget<IRepository<string, InStoreSettings<string>>>(new Answer()), proxies.CreateInterfaceProxyWithoutTarget<IFeatureFlagValueService>(new Answer()));
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IIntegrationSettingsFactory>(integration, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);

            var client = new ClientInterface { CurrentTerminalId = 4 };
            options.Id = 1;
            client.Options.System.OrderConfirmationDisplays.Add(options);
            var order = new Order { Id = 900L, TerminalId = 4 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 1, Quantity = 1, Price = 3m, Description = "Burger" });
            client.Orders.Add(order.Id, order);
            client.GetOrderConfirmationDisplay(1).ClaimedTerminalId = 4;

            var device = OrderConfirmationDisplayFactory.GetOrderConfirmationDisplay(client, options);
            Assert.NotNull(device);
            beforeUpdate?.Invoke(device);
            new InStoreOrderConfirmationDisplay(client, device).UpdateOnEventProcessed(new NewOrderEvent(Guid.NewGuid(), 900L, 0, Guid.Empty, 0) { TerminalId = 4 });
            return device;
        }

        /// <summary>What the device received on one connection, up to and with <paramref name="end"/>.</summary>
        private static string Receive(TcpListener listener, string end)
        {
            var accepted = listener.AcceptTcpClientAsync();
            Assert.True(accepted.Wait(5000), "the display was not called");
            using (var connection = accepted.Result)
            {
                connection.ReceiveTimeout = 5000;
                var stream = connection.GetStream();
                var text = new StringBuilder();
                var buffer = new byte[4096];
                int read;
                while (!text.ToString().Contains(end) && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    text.Append(Encoding.ASCII.GetString(buffer, 0, read));
                }
                return text.ToString();
            }
        }

        [Theory]
        [InlineData(OrderConfirmationDisplayModel.Hyperactive, "HyperActiveOrderConfirmationDisplay", "\"Description\":\"Burger\"", "\"State\":\"Open\"")]
        [InlineData(OrderConfirmationDisplayModel.TexasDigital, "TexasDigitalOrderConfirmationDisplay", "\u0001AI 1  1     300", "\u0001SO00\u0004\u0001DA\u0004")]
        public void TcpDisplayLoadedByTheFactoryShowsANewOrder(OrderConfirmationDisplayModel model, string driver, string item, string framing)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var device = LoadAndSendNewOrder(new OrderConfirmationDisplayOptions { Model = model, InterfaceType = OrderConfirmationDisplayInterfaceType.Ethernet, IpAddress = "127.0.0.1", IpPort = ((IPEndPoint)listener.LocalEndpoint).Port });

                Assert.Equal(driver, device.GetType().Name);
                var sent = Receive(listener, item);
                Assert.Contains(item, sent);
                Assert.Contains(framing, sent);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void SerialDelphiDisplayLoadedByTheFactoryShowsANewOrder()
        {
            using (var line = new SerialPair(231))
            {
                var device = LoadAndSendNewOrder(new OrderConfirmationDisplayOptions { Model = OrderConfirmationDisplayModel.Delphi, InterfaceType = OrderConfirmationDisplayInterfaceType.Serial, ComPort = 231 }, loaded =>
                {
                    // The plug-in opens its command queue on a background task after Initialize.
                    var queue = loaded.GetType().GetField("_commands", BindingFlags.NonPublic | BindingFlags.Instance);
                    for (var wait = Stopwatch.StartNew(); queue.GetValue(loaded) == null && wait.ElapsedMilliseconds < 5000;)
                    {
                        Thread.Sleep(10);
                    }
                });
                try
                {
                    Assert.Equal("DelphiOrderConfirmationDisplay", device.GetType().Name);
                    Assert.Equal("\u0005\u0002\u0019\u0003\u0002\u00111:Burger:3.00:1:1\u0003", line.ReadUntil("1:Burger:3.00:1:1\u0003"));
                }
                finally
                {
                    device.Terminate();
                }
            }
        }

        [Fact]
        public void DelphiDisplayMessageAndDeleteModifierGoOutUnderTheirOwnCommands()
        {
            using (var line = new SerialPair(236))
            {
                var plugin = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(OrderConfirmationDisplaySettings).Assembly.Location), "OrderConfirmationDisplay", "Syrator.Hardware.OrderConfirmationDisplay.Delphi.dll"));
                var core = plugin.GetType("Hardware.OrderConfirmationDisplay.Delphi.DelphiSerialOrderConfirmationDisplay");
                var display = (IDisposable)Activator.CreateInstance(core, NullLogger.Instance);
                core.GetMethod("Initialize").Invoke(display, new object[] { new OrderConfirmationDisplaySettings { ComPort = 236 } });
                core.GetMethod("DisplayMessage").Invoke(display, new object[] { "Hi", 5 });
                core.GetMethod("DeleteModifier").Invoke(display, new object[] { 7, 2 });

                Assert.Equal("\u0002\u00285:Hi\u0003\u0002\u00107:2\u0003", line.ReadUntil("7:2\u0003"));
                core.GetMethod("Close").Invoke(display, null);
                display.Dispose();
            }
        }
    }
}
