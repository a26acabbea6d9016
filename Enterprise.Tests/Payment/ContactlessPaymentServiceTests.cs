/*
 * Checks that the contactless payment service maps a register order and posts it to the provider's
 * API with the location's digital service fee surcharge id. Location settings go into the
 * process-wide service provider, the contactless configuration file is written beside the test
 * binaries, and the provider settings point at a loopback HttpListener on a free port. A
 * background task accepts exactly one request and keeps its body. The test waits for that task
 * before parsing the JSON, so the service's single post must arrive within ten seconds.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Payment.Common.Services.ContactlessPayment;
using Payment.Common.Services.ContactlessPayment.Mapping;
using Payment.Contactless.Core.Client;
using Payment.Contactless.Core.Enum;
using Payment.Contactless.Core.Settings;
using Payment.Contactless.Providers.Utility;
using Pos;
using Pos.Clients;
using ILocationSettings = Pos.Settings.ILocationSettings;
using Pos.Windows;
using Xunit;

namespace Enterprise.Tests.Payment
{
    /// <summary>The register's contactless payment service (125): a POS order pushed to the provider with the location's digital service fee.</summary>
    [Collection("The register's client")]
    public class ContactlessPaymentServiceTests
    {
        /// <summary>
        /// Castle interceptor that never calls Proceed. Every intercepted member returns what the
        /// delegate gives, and members the delegate does not single out return null.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void AnOrderIsPushedWithTheLocationsDigitalServiceFee()
        {
            // The class proxy created below is discarded, so only its construction matters.
            // Because the interceptor returns null, none of its virtual members run the real
            // client's code.
            var proxies = new ProxyGenerator();
            // The running register's client interface, which the order mapping reads the business date from.
            proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null, null, NullLoggerFactory.Instance, new ClientInterface() }, new Answer(i => null));
            // Two surcharges make the lookup choose. With its space dropped and case ignored, the
            // configured "Digital Fee" matches surcharge 3's "digitalfee" and not 4's "Delivery",
            // so the posted order must carry id 3.
            var surcharges = new Surcharges { [3] = new Surcharge { Id = 3, Name = "digitalfee", Amount = 1.5m }, [4] = new Surcharge { Id = 4, Name = "Delivery", Amount = 2m } };
            // Only the Surcharges getter answers; every other location setting reads as null.
            var location = proxies.CreateInterfaceProxyWithoutTarget<ILocationSettings>(new Answer(i => i.Method.Name == "get_Surcharges" ? surcharges : null));
            // OverwriteIfExists replaces whatever an earlier test registered on the shared service
            // provider instance.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(location, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The port is chosen first because both the API URL and the listener prefix must name
            // it.
            var port = FreePort();
            // The same configuration as ContactlessCheckPleaseTests writes (the fee is matched by name without spaces, any case).
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ContactlessPaymentConfig.FileName),
                "{\"ContactlessPayment\":{\"DigitalServiceFeeSurcharge\":\"Digital Fee\",\"CheckPlease\":{\"EnableQRCodePayment\":true}}}");
            var settings = new ContactlessSettings(ContactlessProvider.CheckPlease, JObject.FromObject(new
            {
                ApiUrl = $"http://127.0.0.1:{port}/api", WebAppUrl = "https://pay.example/check", LocationToken = "TOKEN-1", EnableQRCodePayment = true
            })) { LocationId = Guid.NewGuid() };
            var service = new ContactlessPaymentService(NullLoggerFactory.Instance, new ContactlessClient(NullLoggerFactory.Instance, settings), new ContactlessOrderMapping(NullLoggerFactory.Instance));

            using (var api = new HttpListener())
            {
                api.Prefixes.Add($"http://127.0.0.1:{port}/api/");
                api.Start();
                string body = null;
                // GetContext blocks, so the one request is served on a worker thread while the
                // test thread makes the call.
                var answer = Task.Run(() =>
                {
                    var context = api.GetContext();
                    body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                });

                // The order has a single item of 10.5. Its totals and balance are computed against
                // the same proxied location, which supplies the surcharges.
                var order = new Pos.State.Order { Id = 42, Number = 7, IsNewOrder = false };
                order.Entries.Add(new Pos.State.Ordering.OrderItem { Id = 1, ItemId = 9, Description = "Burger", Price = 10.5m });
                order.UpdateTotals(50.0160m, location);
                order.UpdateBalance(location);
                Assert.True(service.ProcessContactlessPaymentOrder(order));
                // The body is read only after the task completes; if no request arrives within ten
                // seconds, the assertion fails.
                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                var sent = JObject.Parse(body);
                Assert.Equal(42, (long)sent["Order"]["Id"]);
                Assert.Equal("Burger", (string)sent["Order"]["Entries"][0]["Description"]);
                Assert.Equal(3, (int)sent["Order"]["DigitalServiceFeeSurchargeId"]);
            }
        }

        /// <summary>
        /// Binding port zero lets the system pick an unused loopback port, which is released at
        /// once so the HttpListener can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
