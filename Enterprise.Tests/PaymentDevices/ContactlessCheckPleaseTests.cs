/*
 * Tests the contactless client on its own. It reads the contactless configuration file and the
 * provider settings, reports the payment as enabled with the configured fee name, builds the QR
 * code link for an order, and posts an order to the provider's API. The API is a loopback
 * HttpListener on a free port that serves exactly one request on a background task. That task
 * records the request's path, API key header and body, and the test reads them only after the task
 * completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Payment.Contactless.Core.Client;
using Payment.Contactless.Core.Enum;
using Payment.Contactless.Core.Models;
using Payment.Contactless.Core.Settings;
using Payment.Contactless.Providers.Utility;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    public class ContactlessCheckPleaseTests
    {
        [Fact]
        public void ClientPushesTheOrderToCheckPleaseAndBuildsTheQRCodeLink()
        {
            var port = FreePort();
            var location = Guid.NewGuid();
            // The fee name the client reports comes only from this file, so it is written before
            // the client is built.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ContactlessPaymentConfig.FileName),
                "{\"ContactlessPayment\":{\"DigitalServiceFeeSurcharge\":\"Digital Fee\",\"CheckPlease\":{\"EnableQRCodePayment\":true}}}");
            // LocationToken becomes the x-api-key header, and LocationId the body's LocationId
            // field; both are checked below.
            var settings = new ContactlessSettings(ContactlessProvider.CheckPlease, JObject.FromObject(new
            {
                ApiUrl = $"http://127.0.0.1:{port}/api",
                WebAppUrl = "https://pay.example/check",
                LocationToken = "TOKEN-1",
                EnableQRCodePayment = true
            })) { LocationId = location };
            // A one-item order whose balance and total both equal its single 10.5 price.
            var order = new ContactlessOrder
            {
                Id = 42, Number = 7, Balance = 10.5m, Total = 10.5m,
                Entries = new List<OrderItem> { new OrderItem { Id = 1, ItemId = 9, Description = "Burger", Price = 10.5m } }
            };

            using (var api = new HttpListener())
            {
                api.Prefixes.Add($"http://127.0.0.1:{port}/api/");
                api.Start();
                string path = null, key = null, body = null;
                var answer = Task.Run(() =>
                {
                    var context = api.GetContext();
                    path = context.Request.Url.AbsolutePath;
                    key = context.Request.Headers["x-api-key"];
                    body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                });

                var client = new ContactlessClient(NullLoggerFactory.Instance, settings);

                Assert.True(client.IsContactlessPaymentEnabled);
                Assert.Equal("Digital Fee", client.DigitalServiceFeeSurcharge);
                // The link is WebAppUrl with c=1, re set to the location id and t set to the order
                // id 42.
                Assert.Equal($"https://pay.example/check?c=1&re={location}&t=42", client.GetPaymentQRCodeData(42));
                Assert.True(client.ProcessContactlessPaymentOrder(order));
                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                // The push goes to the order path under the configured API URL.
                Assert.Equal("/api/order", path);
                Assert.Equal("TOKEN-1", key);
                var sent = JObject.Parse(body);
                Assert.Equal(location, (Guid)sent["LocationId"]);
                Assert.Equal(42, (long)sent["Order"]["Id"]);
                Assert.Equal("Burger", (string)sent["Order"]["Entries"][0]["Description"]);
            }
        }

        /// <summary>
        /// Picks a free loopback port by binding port zero, then releases it for the HttpListener.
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
