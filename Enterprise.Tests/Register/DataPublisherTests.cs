using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Amazon;
using Amazon.Kinesis;
using Amazon.Runtime;
using Amazon.S3;
using Castle.DynamicProxy;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Par.Banzai.DalneTo.Publisher;
using Pos.Clients;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Schema;
using Pos.Register.DataPublisher;
using Pos.Register.DataPublisher.Data.Models;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;
using Pos.Windows.Service;
using Stubs.Kinesis;
using Stubs.S3;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's order data feed (164) as AddRegisterPublisherServices registers it.</summary>
    [Collection("Run apart")] // a register client of its own
    public class DataPublisherTests
    {
        /// <summary>
        /// Sets each intercepted call's return value from one delegate and never calls a target, so
        /// a proxy built with it behaves only as that delegate says.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        private sealed class LoopbackClients : IAwsClientProvider
        {
            public IAmazonS3 S3;
            public IAmazonKinesis Kinesis;
            public (IAmazonS3 AmazonS3Client, IAmazonKinesis AmazonKinesisClient) GetAwsClients() => (S3, Kinesis);
        }

        [Fact]
        public void AnOrderEventIsWrittenToTheOutboxAndPublished()
        {
            var proxies = new ProxyGenerator();
            // Local helper that builds an interface proxy with no target, answering every call
            // through the given delegate.
            T Fake<T>(Func<IInvocation, object> answer) where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));
            // A unique name per run keeps this test's key-value database file apart; the file is
            // deleted at the end.
            var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, "orderfeed-" + Guid.NewGuid().ToString("N"));
            schema.Initialize();
            // The outbox is read directly later to check what the feed wrote and that publishing
            // removed it.
            var outbox = new RegisterKeyValueRepository<OrderPackageModel>(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<Guid, OrderPackageModel>>.Instance);
            using (var s3 = new S3StandIn())
            using (var kinesis = new KinesisService())
            {
                var state = new ClientInterface { BusinessDate = DateTime.Today, CurrentTerminalId = 2, LocationId = Guid.NewGuid() };
                // A class proxy built through PosWindowsClient's constructor, with state as its
                // client interface; the interceptor answers null for every member it intercepts.
                var client = (PosWindowsClient)proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null, null, NullLoggerFactory.Instance, state }, new Answer(i => null));
                client.IsMaster = true;
                // Terminal 2 is registered because the order and both events carry TerminalId 2.
                state.Terminals = new Terminals { [2] = new RegisterTerminal { Id = 2 } };
                var order = new Order { Id = 42L, Guid = Guid.NewGuid(), TerminalId = 2 };
                state.Orders.Add(42L, order);
                // The repository fake returns an empty flag list. The proxy answers GetValue by
                // comparing its name argument with the order publishing flag, and answers null to
                // anything else it intercepts.
                var flags = (InStoreFeatureFlagsService)proxies.CreateClassProxy(typeof(InStoreFeatureFlagsService),
                    new object[] { Fake<Pos.Windows.Interfaces.IFeatureFlagRepository>(i => new List<Pos.InStoreClientService.Data.FeatureFlag>()), state, Guid.Empty, null, null, null, null },
                    new Answer(i => i.Method.Name == "GetValue" ? (object)(string)i.Arguments[0] == "Register.PublishOrderDataToDataStream" : null));
                // Returns an enabled feed configuration with the same stream and bucket as the
                // publisher's options, and null for every other call.
                var isfs = Fake<ITerminalInStoreFrontendService>(i => i.Method.Name == "GetOrderDataFeedConfiguration"
                    ? new OrderDataFeedConfiguration { IsEnabled = true, KinesisStreamName = "orders", S3BucketName = "feed", Region = "us-east-1", UpdateInterval = "00:00:01" } : null);
                // The factory's publisher, with its clients pointed at the loopback S3 and Kinesis.
                var publisherFactory = Fake<IDataFeedPublisherFactory>(i => new OrderDataFeedPublisher(
                    Microsoft.Extensions.Options.Options.Create(new OrderDataFeedPublisherOptions
                    {
                        AwsCredentialsProvider = () => new AwsCredentials { AccessKey = "key", SecretKey = "secret" },
                        BusinessDateProvider = () => state.BusinessDate, KinesisStreamName = "orders", LocationId = state.LocationId,
                        Region = RegionEndpoint.USEast1, S3BucketName = "feed",
                    }),
                    new LoopbackClients
                    {
                        S3 = new AmazonS3Client(new BasicAWSCredentials("key", "secret"), new AmazonS3Config { ServiceURL = s3.ServiceUrl, ForcePathStyle = true }),
                        Kinesis = new AmazonKinesisClient("key", "secret", new AmazonKinesisConfig { ServiceURL = kinesis.ServiceUrl }),
                    },
                    NullLogger<OrderDataFeedPublisher>.Instance));
                // Not disposed: the settings service disposes the settings repository it was handed, and a second disposal throws.
                var services = new ServiceCollection().AddLogging().AddRegisterPublisherServices()
                    .AddSingleton<IClientInterface>(state)
                    .AddSingleton<IRegisterKeyValueRepository<OrderPackageModel>>(outbox)
                    .AddSingleton(publisherFactory)
                    .BuildServiceProvider();
                // The feed gets the client whose events it follows and the flags service. This
                // happens before the events below are published.
                var feed = services.GetRequiredService<IOrderDataFeedClient>();
                feed.Initialize(client, flags);
                // The repository reads the enabled feed configuration from the frontend-service
                // fake.
                services.GetRequiredService<IOrderDataFeedConfigurationRepository>().Initialize(isfs);

                // Order 42 is sent to the kitchen, and then item 5 of it is fired; the two events
                // become the package's entries in that order.
                client.PublishStateEvent(new SendOrderEvent(42L, 7, 0, false, false) { TerminalId = 2 }, Pos.State.Processing.EventProcessOptions.None, null);
                client.PublishStateEvent(new FireItemEvent(1, 42L, 5) { TerminalId = 2 }, Pos.State.Processing.EventProcessOptions.None, null);

                // Both events land in one outbox package, keyed by the order's Guid rather than
                // its numeric id.
                var stored = outbox.GetAll().Single();
                Assert.Equal(order.Guid, stored.Id);
                Assert.Equal(new[] { "OrderItemsSentToKitchen", "OrderItemsFired" }, stored.OrderEventEntries.Select(i => i.EventType));
                // The fired event's entry lists the single item id given to FireItemEvent.
                Assert.Equal(new[] { 5 }, stored.OrderEventEntries[1].OrderItemIds);

                // Blocks until the first record on the orders stream arrives, cancelling after 30
                // seconds; GetOrAdd creates the queue if nothing was sent yet, so Take has
                // something to wait on.
                var record = JObject.Parse(Encoding.UTF8.GetString(kinesis.Streams.GetOrAdd("orders", _ => new System.Collections.Concurrent.BlockingCollection<byte[]>()).Take(new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(30)).Token)));
                Assert.Equal(order.Guid, (Guid)record["message"]["orderId"]);
                Assert.Equal("OrderItemsSentToKitchen", (string)record["message"]["orderEvents"][0]["eventType"]);
                Assert.Equal(42, (long)JObject.Parse(Encoding.UTF8.GetString(s3.Objects.Single().Value))["externalId"]);
                // Once published, the package leaves the outbox.
                for (int i = 0; i < 50 && outbox.GetAll().Any(); i++) System.Threading.Thread.Sleep(100);
                // The loop above polls up to 50 times at 100 ms, about 5 seconds, for the
                // publisher to remove the package before this check.
                Assert.Empty(outbox.GetAll());
                feed.Dispose();
            }

            string file = schema.GetDatabaseFilePath();
            // Pooled SQLite connections can keep the file open; clearing them lets the delete go
            // through.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(file);
        }
    }
}
