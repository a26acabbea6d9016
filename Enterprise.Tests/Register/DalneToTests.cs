using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Castle.DynamicProxy;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Par.DalneTo.TerminalComponents;
using Pos.Clients;
using Pos.InStoreClientService.Message;
using Pos.Register.DalneTo;
using Pos.Register.DataLake;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;
using Stubs.Kinesis;
using Syrator.Extensions.DependencyInjection;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's data feed (161) as AddDalneTo registers it, publishing to a loopback Kinesis.</summary>
    [Collection("Run apart")] // the feed reads the process's one register client (PosWindowsClient.Instance)
    public class DalneToTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void ANewOrderEventIsWrittenToTheOutboxAndPublished()
        {
            var proxies = new ProxyGenerator();
            T Fake<T>(Func<IInvocation, object> answer) where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));
            var folder = Path.Combine(Path.GetTempPath(), "dalneto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var kinesis = new KinesisService())
            {
                var state = new ClientInterface { BusinessDate = DateTime.Today, CurrentTerminalId = 2, LocationId = Guid.NewGuid() };
                var client = (PosWindowsClient)proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null, null, NullLoggerFactory.Instance, state }, new Answer(i => null));
                client.IsMaster = true;
                state.Terminals = new Terminals { [2] = new RegisterTerminal { Id = 2 } };
                state.Parties.Add(new Party { Id = 5 });
                state.Orders.Add(42L, new Order { Id = 42L, PartyId = 5, TerminalId = 2 });
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(Fake<IPermissionOverrideTrackerProvider>(i => null), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(Fake<ISkimExcessCashAuditProvider>(i => null), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(Fake<Pos.Windows.Service.IInStoreFeatureFlagsService>(i => i.Method.Name == "GetValue" ? (object)true : null), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                var isfs = Fake<ITerminalInStoreFrontendService>(i =>
                {
                    switch (i.Method.Name)
                    {
                        case "GetOrderDataFeedConfiguration": return new OrderDataFeedConfiguration { IsEnabled = true, KinesisStreamName = "feed", S3BucketName = "bucket", Region = "us-east-1", UpdateInterval = "00:01:00" };
                        case "GetAwsOverridesConfiguration": return new Syrator.InStoreFrontendService.Contracts.AwsOverridesConfiguration { DataFeedOverrideRegion = "us-east-1", DataFeedOverrideUrl = kinesis.ServiceUrl };
                        case "GetAssumedAwsCredentials": return new Syrator.InStoreFrontendService.Contracts.AwsCredentials { AccessKey = "key", SecretKey = "secret", ExpirationTime = DateTimeOffset.UtcNow.AddHours(1) };
                        default: return null;
                    }
                });
                using (var services = new ServiceCollection().AddLogging().AddDalneTo()
                    .Configure<DataFeedOptions>(o => o.ConnectionString = "Data Source=" + Path.Combine(folder, "feed.db"))
                    .BuildServiceProvider())
                {
                    new DataFeedComponentInitializer(services.GetServices<IInStoreFrontendServiceDependent>()).Initialize(isfs);
                    var feed = services.GetRequiredService<IRegisterDataFeedController>();
                    feed.Initialize();
                    var status = services.GetRequiredService<IDataFeedStatus>();
                    for (int i = 0; i < 100 && !status.IsEnabled; i++) System.Threading.Thread.Sleep(100);

                    client.PublishStateEvent(new NewOrderEvent(Guid.NewGuid(), 42L, 0, Guid.Empty, 0) { TerminalId = 2 }, Pos.State.Processing.EventProcessOptions.None, null);

                    var stream = kinesis.Streams.GetOrAdd("feed", _ => new System.Collections.Concurrent.BlockingCollection<byte[]>());
                    JObject order = null;
                    while (order == null && stream.TryTake(out var record, TimeSpan.FromSeconds(40)))
                    {
                        using (var reader = new StreamReader(new GZipStream(new MemoryStream(record), CompressionMode.Decompress), Encoding.UTF8))
                        {
                            var message = JObject.Parse(reader.ReadToEnd());
                            if (((string)message["messageType"]).StartsWith("OrderUpdated")) order = message;
                        }
                    }
                    feed.Terminate();

                    Assert.NotNull(order);
                    Assert.Equal(42, (long)order["message"]["id"]);
                    Assert.Contains("OrderCreated", order.ToString());
                }
            }

            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }
    }
}
