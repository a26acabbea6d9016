/*
 * Builds the data feed's services with AddDalneTo, as a host would, with the register's side
 * supplied by one Host object, and lets the feed publish to KinesisService, a local Kinesis
 * endpoint. The test saves one order, moves it into the outbox, starts the background services and
 * reads from the stream until two records arrive, each gzip-compressed JSON. It then picks out the
 * one order message and the one non-order message and checks fields taken from the order and from
 * the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Amazon;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Par.DalneTo.Models.Version1;
using Par.DalneTo.TerminalComponents;
using Par.Extensions.DependencyInjection;
using Stubs.Kinesis;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>The data feed as AddDalneTo registers it, publishing to a loopback Kinesis.</summary>
    public class DataFeedTests : IDisposable
    {
        private static readonly DateTime BusinessDate = new DateTime(2026, 12, 13);
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "datafeed-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The local Kinesis endpoint, disposed with the test; its ServiceUrl is what the host
        /// hands the feed.
        /// </summary>
        private readonly KinesisService _kinesis = new KinesisService();

        public DataFeedTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => _kinesis.Dispose();

        /// <summary>The register's side of the feed: its location's data, credentials and configuration.</summary>
        private sealed class Host : IDataFeedAwsCredentialsProvider, IDataFeedConfigurationProvider, IDataFeedFeatureFlagProvider,
            IInStoreDataProvider, IDataFeedTerminalStateProvider
        {
            /// <summary>
            /// Set to the local endpoint's URL; Host implements every provider interface the feed
            /// asks for, so one instance answers all of them.
            /// </summary>
            public string ServiceUrl;
            public AwsCredentials GetAwsCredentials() => new AwsCredentials("key", "secret", null, null);
            /// <summary>
            /// The feed is switched on, publishes to the stream "feed" with a one-minute interval,
            /// and its AWS calls go to ServiceUrl through the override configuration.
            /// </summary>
            public DataFeedConfiguration GetDataFeedConfiguration() => new DataFeedConfiguration(true, "feed", "bucket", RegionEndpoint.USEast1,
                TimeSpan.FromMinutes(1), new AwsOverrideConfiguration("us-east-1", ServiceUrl));
            public bool GetFeatureFlagValue() => true;
            public NonOrderData GetNonOrderData() => new NonOrderData { BusinessDate = BusinessDate, Scalars = new Scalars { IsOnlineOrderingEnabled = true } };
            /// <summary>
            /// No order data is supplied here, so the order that reaches the stream comes only from
            /// SaveOrder.
            /// </summary>
            public OrderData GetOrderData(DateTimeOffset? effectiveLastModifiedDate) => null;
            public DateTime GetBusinessDate() => BusinessDate;
            public bool GetIsPrimary() => true;
        }

        /// <summary>
        /// Each record is a gzip stream of UTF-8 JSON, inflated and parsed whole.
        /// </summary>
        private static JObject Decompress(byte[] record)
        {
            using (var reader = new StreamReader(new GZipStream(new MemoryStream(record), CompressionMode.Decompress), Encoding.UTF8))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        [Fact]
        public void SavedOrderAndNonOrderData_ArePublishedToTheStream()
        {
            var host = new Host { ServiceUrl = _kinesis.ServiceUrl };
            var locationId = Guid.NewGuid();
            using (var services = new ServiceCollection()
                .AddLogging()
                .AddDalneTo(o =>
                {
                    o.LocationId = locationId;
                    o.TerminalId = 3;
                    o.TerminalVersion = "1.0.0";
                    // The feed's database lives in the test's temporary folder.
                    o.ConnectionString = "Data Source=" + Path.Combine(_folder, "feed.db");
                })
                .AddDataFeedAwsCredentialsProvider(_ => host)
                .AddDataFeedConfigurationProvider(_ => host)
                .AddDataFeedFeatureFlagProvider(_ => host)
                .AddDataFeedInStoreDataProvider(_ => host)
                .AddDataFeedTerminalStateProvider(_ => host)
                .BuildServiceProvider())
            {
                var controller = services.GetRequiredService<IDataFeedController>();
                // The schema must exist before the order is saved and the outbox is updated.
                controller.EnsureSchemaIsCurrent();
                services.GetRequiredService<IOrderService>().SaveOrder(
                    new Order { Id = 42, BusinessDate = BusinessDate, ModifiedTime = DateTimeOffset.UtcNow, Total = 12.5m }, new List<OrderEvent>());
                // The saved order is moved into the outbox before the background services start,
                // and the call must return true.
                Assert.True(controller.UpdateOutbox());

                controller.StartBackgroundServices();
                // GetOrAdd gives the collection for the stream whether or not a record has created
                // it yet.
                var stream = _kinesis.Streams.GetOrAdd("feed", _ => new System.Collections.Concurrent.BlockingCollection<byte[]>());
                var records = new List<JObject>();
                // Takes records until two have arrived, waiting up to 40 seconds for each; with
                // fewer than two, one of the Single calls below fails.
                while (records.Count < 2 && stream.TryTake(out var record, TimeSpan.FromSeconds(40)))
                {
                    records.Add(Decompress(record));
                }
                // Background services are stopped before the assertions, so nothing more is
                // published.
                controller.StopBackgroundServices();

                var order = records.Single(i => (string)i["messageType"] == "OrderUpdated:v1.1");
                Assert.Equal(42, (long)order["message"]["id"]);
                // The location id set in the options is stamped on the message.
                Assert.Equal(locationId, (Guid)order["locationId"]);
                var nonOrder = records.Single(i => (string)i["messageType"] == "NonOrdersUpdated:v1.1");
                // Scalars sit under a value property; this flag comes from Host.GetNonOrderData.
                Assert.True((bool)nonOrder["message"]["scalars"]["value"]["isOnlineOrderingEnabled"]);
            }
        }
    }
}
