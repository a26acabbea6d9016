using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Amazon;
using Amazon.Kinesis;
using Amazon.Runtime;
using Amazon.S3;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Par.Banzai.DalneTo.Publisher;
using DataFeedOptions = Par.DalneTo.TerminalComponents.DataFeedOptions;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.Register;
using Pos.Register.Alerting;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.DalneTo;
using Pos.Register.Data.DataAccess;
using Pos.Register.DataPublisher;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Register.InStoreApi.Services;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Service;
using InStoreFrontendService.TerminalClient.Services;
using Stubs.InStoreFrontendService;
using Stubs.Kinesis;
using Stubs.S3;
using Syrator.Extensions.DependencyInjection;
using Syrator.Foundation;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's data feeds (161, 164) as the register's start runs them.</summary>
    [Collection("Run apart")] // the feeds read the process's one register client (PosWindowsClient.Instance)
    public class DalneToTests
    {
        /// <summary>
        /// 164's publisher factory, which reads the WPF app's services (PosApp.ServiceProvider): its
        /// publisher over the start's credentials service, its clients at the loopback S3 and Kinesis.
        /// </summary>
        private sealed class LoopbackPublisherFactory : IDataFeedPublisherFactory, IAwsClientProvider
        {
            private readonly IServiceProvider _services;
            private readonly string _s3;
            private readonly string _kinesis;

            public LoopbackPublisherFactory(IServiceProvider services, string s3, string kinesis)
            {
                _services = services;
                _s3 = s3;
                _kinesis = kinesis;
            }

            public IOrderDataFeedPublisher GetOrderDataFeedPublisher(OrderDataFeedConfiguration configuration, IClientInterface clientInterface) =>
                new OrderDataFeedPublisher(Microsoft.Extensions.Options.Options.Create(new OrderDataFeedPublisherOptions
                {
                    AwsCredentialsProvider = Credentials, BusinessDateProvider = () => clientInterface.GetDataSet().BusinessDate, KinesisStreamName = configuration.KinesisStreamName,
                    LocationId = clientInterface.LocationId, Region = RegionEndpoint.GetBySystemName(configuration.Region), S3BucketName = configuration.S3BucketName,
                }), this, NullLogger<OrderDataFeedPublisher>.Instance);

            private AwsCredentials Credentials()
            {
                var credentials = _services.GetRequiredService<IAssumedAwsCredentialsService>().CurrentAwsCredentials;
                return new AwsCredentials { AccessKey = credentials?.AccessKey, SecretKey = credentials?.SecretKey, SessionToken = credentials?.SessionToken };
            }

            public (IAmazonS3 AmazonS3Client, IAmazonKinesis AmazonKinesisClient) GetAwsClients()
            {
                var credentials = Credentials();
                return string.IsNullOrEmpty(credentials.AccessKey) ? (null, null)
                    : (new AmazonS3Client(new SessionAWSCredentials(credentials.AccessKey, credentials.SecretKey, credentials.SessionToken), new AmazonS3Config { ServiceURL = _s3, ForcePathStyle = true }),
                        new AmazonKinesisClient(credentials.AccessKey, credentials.SecretKey, credentials.SessionToken, new AmazonKinesisConfig { ServiceURL = _kinesis }));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AClosedOrderReachesBothDataFeedsFromTheStartOnlyWithTheFlagOn(bool publish)
        {
            var settings = Settings();
            var folder = Path.Combine(Path.GetTempPath(), "dalneto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var flag = InStoreFeatureFlags.PublishOrderDataToDataStreamFeatureFlagKey;
            using (var feed = new KinesisService())
            using (var orderFeed = new KinesisService())
            using (var s3 = new S3StandIn())
            // Its frontend service gives the flag too.
            using (var register = Start(settings, folder, feed, orderFeed, s3,
                service => service.FeatureFlags = JObject.FromObject(new Dictionary<string, FeatureFlag> { [flag] = new FeatureFlag(flag, publish) })))
            {
                var connection = LoadState(register);
                try
                {
                    // 161's feed takes events once it has its settings from the frontend service (it is off with the flag).
                    var status = register.Services.GetRequiredService<Par.DalneTo.TerminalComponents.IDataFeedStatus>();
                    Assert.Equal(publish, SpinWait.SpinUntil(() => status.IsEnabled, 10000));

                    var order = CloseOrder(register);

                    // 164's feed (each second) and 161's (its first publication waits 10 seconds) to their streams.
                    var published = Next(orderFeed, false, publish ? 30 : 2);
                    var update = Update(feed, publish ? 40 : 1);

                    if (publish)
                    {
                        Assert.Equal(order.Guid, (Guid)published["message"]["orderId"]);
                        Assert.Contains(s3.Objects.Values, o => (long)JObject.Parse(Encoding.UTF8.GetString(o))["externalId"] == 42);
                        Assert.Contains(register.Services.GetRequiredService<IAssumedAwsCredentialsService>().CurrentAwsCredentials.AccessKey, register.FrontendService.AssumedCredentials);
                        Assert.Contains("OrderCreated", update.ToString());
                    }
                    else
                    {
                        Assert.Equal((null, null, 0), (published, update, s3.Objects.Count));
                    }
                }
                finally
                {
                    Stop(register, connection);
                }
            }

            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A register whose token is gone by its state load (none kept; cleared here as a 401 clears it,
        /// after its hosting read the flag on for the sessions): its feeds get their frontend service once
        /// the token comes, and a new one at each token after. Once the frontend service refuses the
        /// tokens it gave (back from a restart) and a new one comes, the feeds' requests carry it and the
        /// heartbeat goes on.
        /// </summary>
        [Fact]
        public void TheDataFeedsTakeEachTokenTheRegisterLoadsAfterItsState()
        {
            var folder = Path.Combine(Path.GetTempPath(), "dalneto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var flag = InStoreFeatureFlags.PublishOrderDataToDataStreamFeatureFlagKey;
            using (var feed = new KinesisService())
            using (var orderFeed = new KinesisService())
            using (var s3 = new S3StandIn())
            using (var register = Start(Settings(), folder, feed, orderFeed, s3,
                service => service.FeatureFlags = JObject.FromObject(new Dictionary<string, FeatureFlag> { [flag] = new FeatureFlag(flag, true) })))
            {
                var tokens = (AuthorizationTokenProvider)Syrator.Services.ServiceProvider.Instance.ResolveInstance<IAuthorizationTokenProvider>(true);
                tokens.ClearToken();
                var connection = LoadState(register);
                try
                {
                    // The token comes (the provider's refresh, as its timer runs it); 161's feed takes its
                    // settings at its next try (30 seconds after its first, at the state load).
                    tokens.OnRefreshTimerTick(null);
                    var status = register.Services.GetRequiredService<Par.DalneTo.TerminalComponents.IDataFeedStatus>();
                    Assert.True(SpinWait.SpinUntil(() => status.IsEnabled, 40000));
                    var order = CloseOrder(register);
                    Assert.Equal(order.Guid, (Guid)Next(orderFeed, false, 30)["message"]["orderId"]);
                    Assert.Contains("OrderCreated", Update(feed, 40).ToString());

                    // The frontend service refuses the token: the feeds' next request gets 401, which clears it.
                    register.FrontendService.RevokeTokens();
                    var configuration = register.Services.GetRequiredService<Par.DalneTo.TerminalComponents.IDataFeedConfigurationProvider>();
                    Assert.Null(configuration.GetDataFeedConfiguration());
                    Assert.Null(tokens.GetToken());
                    var given = register.FrontendService.AssumedCredentials.Count;
                    var heartbeats = register.FrontendService.Heartbeats.Count;
                    tokens.OnRefreshTimerTick(null);

                    // With the new token 161's settings are read, 164's credentials load again, and the
                    // heartbeat (each minute) goes on.
                    Assert.NotNull(configuration.GetDataFeedConfiguration());
                    Assert.True(SpinWait.SpinUntil(() => register.FrontendService.AssumedCredentials.Count > given && register.FrontendService.Heartbeats.Count > heartbeats, 70000));
                    Assert.NotNull(tokens.GetToken());
                }
                finally
                {
                    Stop(register, connection);
                }
            }

            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A location whose register 4 hosts the POS service.
        /// </summary>
        private static LocationSettings Settings()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            return settings;
        }

        /// <summary>
        /// The register started in RegisterApp.OnStartup's order: its client services, then its hosting. Its frontend service
        /// gives the data feed's settings (its AWS URL override at the data feed's stand-in) and the credentials.
        /// </summary>
        private static HostingRegister Start(LocationSettings settings, string folder, KinesisService feed, KinesisService orderFeed, S3StandIn s3,
            Action<InStoreFrontendServiceStandIn> frontendService) =>
            new HostingRegister(settings, 4, null, service =>
                {
                    frontendService(service);
                    service.DataFeedConfiguration = JObject.FromObject(new OrderDataFeedConfiguration { IsEnabled = true, KinesisStreamName = "orders", S3BucketName = "feed", Region = "us-east-1", UpdateInterval = "00:00:01" });
                    service.AwsUrlOverrides = new JObject { ["DataFeedOverrideRegion"] = "us-east-1", ["DataFeedOverrideUrl"] = feed.ServiceUrl };
                },
                services => RegisterStart.AddIsfsDependentServices(RegisterStart.AddEmployeeCredentialServices(services.AddRegisterAlertingServices().AddDalneTo().AddRegisterPublisherServices()
                    .AddTransient(typeof(IRegisterKeyValueRepository<>), typeof(RegisterKeyValueRepository<>))
                    .AddSingleton<Pos.Windows.Interfaces.IConnectionEventService, Pos.Windows.Service.ConnectionEventService>()
                    .Configure<DataFeedOptions>(o => o.ConnectionString = "Data Source=" + Path.Combine(folder, "feed.db"))
                    .AddSingleton<IDataFeedPublisherFactory>(p => new LoopbackPublisherFactory(p, s3.ServiceUrl, orderFeed.ServiceUrl)))),
                r => RegisterStart.StartClientServices(r.Services, r.Client));

        /// <summary>
        /// The register's connection to its own host (RegisterStart.Connect, whose connection class reaches WPF): its session
        /// begun, whose environment hands the start's flag service the flags, then its state loaded, as the registrar's
        /// subscription manager (179, which reads WPF) reports it.
        /// </summary>
        private static PosServiceClientConnection LoadState(HostingRegister register)
        {
            var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
            connection.Initialize();
            var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
            typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
            ClientInterface.ConnectionOverride = registerConnection;
            var state = PosWindowsClient.ClientInterface;
            state.BeginSession(register.Client.Token, register.Client.TerminalType, 4, false, register.Client.SystemInformation);
            state.Assign(register.Store);
            register.Services.GetRequiredService<Pos.Windows.Interfaces.IConnectionEventService>().RaiseStateInitialized();
            return connection;
        }

        /// <summary>
        /// An order taken and closed at the register: the state processor's events, as the registrar's
        /// subscription manager hands them to the client.
        /// </summary>
        private static Order CloseOrder(HostingRegister register)
        {
            var state = PosWindowsClient.ClientInterface;
            var order = new Order { Id = 42L, Guid = Guid.NewGuid(), PartyId = 5, TerminalId = 4 };
            state.Parties.Add(new Party { Id = 5 });
            state.Orders.Add(42L, order);
            register.Client.PublishStateEvent(new NewOrderEvent(Guid.NewGuid(), 42L, 0, Guid.Empty, 0) { TerminalId = 4 }, Pos.State.Processing.EventProcessOptions.None, null);
            order.Closed = true;
            register.Client.PublishStateEvent(new CloseOrderEvent(42L, 0, 0m, 0, null, null, false, 0, false) { TerminalId = 4 }, Pos.State.Processing.EventProcessOptions.None, null);
            return order;
        }

        /// <summary>
        /// The next record of a stream "orders" within the seconds given; null for none.
        /// </summary>
        private static JObject Next(KinesisService stream, bool gzipped, int seconds) => stream.Streams.GetOrAdd("orders", _ => new System.Collections.Concurrent.BlockingCollection<byte[]>())
            .TryTake(out var record, TimeSpan.FromSeconds(seconds))
            ? JObject.Parse(gzipped ? new StreamReader(new GZipStream(new MemoryStream(record), CompressionMode.Decompress), Encoding.UTF8).ReadToEnd() : Encoding.UTF8.GetString(record))
            : null;

        /// <summary>
        /// 161's first update of order 42 on its stream (its first record within the seconds given); null for none.
        /// </summary>
        private static JObject Update(KinesisService feed, int seconds)
        {
            JObject update = null;
            for (var message = Next(feed, true, seconds); message != null && update == null; message = update == null ? Next(feed, true, 40) : null)
            {
                update = ((string)message["messageType"]).StartsWith("OrderUpdated") && (long)message["message"]["id"] == 42 ? message : null;
            }

            return update;
        }

        /// <summary>
        /// What the register's end stops: its connection, its feeds, the in-store API's monitor and the alerting.
        /// </summary>
        private static void Stop(HostingRegister register, PosServiceClientConnection connection)
        {
            ClientInterface.ConnectionOverride = null;
            register.Services.GetRequiredService<IRegisterDataFeedController>().Terminate();
            register.Services.GetRequiredService<IOrderDataFeedClient>().Dispose();
            ((InStoreApiMonitoringService)register.Services.GetRequiredService<IInStoreApiMonitoringService>()).Dispose();
            register.Services.GetRequiredService<IAlertService>().Dispose();
            connection.Terminate();
        }
    }
}
