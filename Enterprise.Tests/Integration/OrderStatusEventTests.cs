/*
 * Drives two outbound integrations against a loopback HTTP listener: an order status event turned
 * into a REST payload, and a queued web call that is sent and then dropped from the pending items.
 * Each test writes its integration settings through Store into a new IntegrationSettingsFactory.
 * It registers that factory on the process-wide service provider, replacing any earlier one,
 * before resolving the services under test. Receive blocks until the listener gets a request and
 * returns its body for the test to check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Castle.DynamicProxy;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Clients;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Integration.OrderEvents;
using Syrator.Integration.Queue;
using Syrator.Integration.Queue.Interfaces;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>Order status events (055) and the web-call queue (056), each to a receiver on loopback.</summary>
    [Collection("Run apart")] // both read the process's one settings service; the processor reads the one register client
    public class OrderStatusEventTests
    {
        /// <summary>
        /// Proxy interceptor that never calls the proxied member and returns null from every
        /// intercepted call.
        /// </summary>
        private class Answer : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = null;
        }

        /// <summary>
        /// Reports every feature flag as off.
        /// </summary>
        private class NoFlags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName) => false;
        }

        /// <summary>The integration settings store, holding the given order status event settings.</summary>
        private class Store : IRepository<string, InStoreSettings<string>>
        {
            private readonly string _json;
            /// <summary>
            /// Serializes the given settings under locationSettings.orderStatusEvents, and GetById
            /// returns that JSON for any id. Every other member throws, so any write or bulk read
            /// during a test fails at once.
            /// </summary>
            public Store(object orderStatusEvents) { _json = JsonConvert.SerializeObject(new { locationSettings = new { orderStatusEvents } }); }
            public InStoreSettings<string> GetById(string id) => new InStoreSettings<string> { Value = _json };
            public InStoreSettings<string> GetById(string id, JsonSerializerSettings customSerializationSettings) => GetById(id);
            public int Delete(string id) => throw new NotSupportedException();
            public int DeleteAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll(JsonSerializerSettings customSerializationSettings) => throw new NotSupportedException();
            public void Insert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public int Update(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public void Upsert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
        }

        private static HttpListener Listen(out string url)
        {
            // Port 0 asks the OS for a free port, and the probe is stopped so HttpListener can
            // take that port; the prefix ends in a slash as HttpListener requires.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/orders/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            return listener;
        }

        /// <summary>The next request's body; the receiver answers 200.</summary>
        private static string Receive(HttpListener listener)
        {
            var pending = listener.BeginGetContext(null, null);
            // Waits at most forty seconds for a request and fails the test with this message if
            // none arrives.
            Assert.True(pending.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(40)), "nothing was sent");
            var context = listener.EndGetContext(pending);
            string body;
            using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
            // Closing the response without setting a status sends the default 200 to the caller.
            context.Response.Close();
            return body;
        }

        private static void UseSettings(object orderStatusEvents)
        {
            var integration = new IntegrationSettingsFactory(NullLogger.Instance, new Store(orderStatusEvents), new NoFlags());
            // InitializeSettings loads the store's JSON before the factory is registered for the
            // code under test to read.
            integration.InitializeSettings();
            // Replaces any factory a previous test registered, since this provider instance is
            // shared by the whole process.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IIntegrationSettingsFactory>(integration, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
        }

        [Fact]
        public void AnOrderEventGoesAsAPayloadToTheRestReceiver()
        {
            using (var listener = Listen(out var url))
            {
                // One generic REST receiver at the listener's URL, posting with a ten-second
                // timeout and no retries, so a failed post is not repeated.
                UseSettings(new[] { new { type = "Generic", protocol = "rest", endpoint = url, httpVerb = "HttpPost", timeoutInSeconds = 10, numberOfRetries = 0 } });
                var state = new ClientInterface { BusinessDate = DateTime.Today, CurrentTerminalId = 2, LocationId = Guid.NewGuid(), GroupSettings = new Pos.InStoreClientService.Data.GroupSettings() };
                // The proxy object is thrown away; only running the PosWindowsClient constructor
                // with these arguments, including the state, matters here, and the interceptor
                // keeps the proxy's overridable calls from doing any work.
                new ProxyGenerator().CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null, null, NullLoggerFactory.Instance, state }, new Answer());
                // The order the event names, under its id 42, on terminal 2 like the client state
                // and the event.
                state.Orders.Add(42L, new Order { Id = 42L, Number = 7, TerminalId = 2 });
                var processor = new ServiceCollection().AddLogging().AddOrderStatusEventServices().BuildServiceProvider().GetRequiredService<Syrator.Integration.OrderEvents.Interfaces.IOrderStatusEventProcessor>();
                processor.Initialize(new Pos.Settings.LocationSettings());

                // The event's order id 42 and number 7 match the order added above, and the
                // payload must carry both.
                processor.ProcessEvent(new SendOrderEvent(42L, 7, 0, false, false) { TerminalId = 2 });

                var payload = JObject.Parse(Receive(listener));
                Assert.Equal(42, (long)payload["Order"]["OrderId"]);
                Assert.Equal(7, (int)payload["Order"]["Number"]);
            }
        }

        [Fact]
        public void AQueuedWebCallIsSentAndMarkedProcessed()
        {
            using (var listener = Listen(out var url))
            {
                // The queue runs only where a Chef integration is set up.
                UseSettings(new[] { new { type = "Chef", url } });
                // Only the queue services come from this new container; queued items outlive it,
                // as the later read through a new IntegrationQueueDbService shows.
                var services = new ServiceCollection().AddLogging().AddIntegrationQueueServices().BuildServiceProvider();
                // TickCount makes this run's payload differ from calls left by earlier runs, so
                // the loop below can tell this run's call apart from them.
                var payload = "{\"sale_id\":" + Environment.TickCount + "}";
                Assert.True(services.GetRequiredService<IIntegrationQueueItemService>().AddItem(new QueueItem { Url = url, HttpVerb = "POST", Payload = payload, Type = "Chef", ExpectContinue = false }));
                var queue = services.GetRequiredService<IIntegrationQueueService>();
                queue.StartProcessing();
                try
                {
                    string body;
                    while ((body = Receive(listener)) != payload) { } // calls left by earlier runs go first
                    var database = new IntegrationQueueDbService();
                    // Polls the pending items up to fifty times, 100 ms apart (about five
                    // seconds), until this payload is gone, because marking the item processed can
                    // come after the send.
                    for (int i = 0; i < 50 && database.GetItemsToProcess().Any(item => item.Payload == payload); i++) System.Threading.Thread.Sleep(100);
                    Assert.DoesNotContain(database.GetItemsToProcess(), item => item.Payload == payload);
                }
                finally
                {
                    // Stopping in finally keeps the processing loop from outliving a failed test.
                    queue.StopProcessing();
                }
            }
        }
    }
}
