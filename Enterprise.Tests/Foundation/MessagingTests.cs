/*
 * Defines a small echo service, its factory (registered by the assembly attribute), a proxy and a
 * client connection, then hosts the service in-process and calls it over TCP loopback. A proxy
 * request carries EchoData, which the host passes to EchoService.ProcessRequest; the request id
 * chooses between a reply, a reported failure, an event or a thrown exception. Host is static:
 * each test initializes it, allows connections, and terminates it in finally. The client
 * connection must be initialized before its proxy is used, and it is terminated before the host.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Foundation;
using Syrator.Foundation.Clients;
using Syrator.Foundation.Hosting;
using Syrator.Foundation.Messages;
using Syrator.Foundation.Services;
using Xunit;
using Service = Syrator.Foundation.Services.Service;
using ServiceSettings = Syrator.Foundation.Hosting.ServiceSettings;

[assembly: ServiceFactory(typeof(Enterprise.Tests.Foundation.EchoServiceFactory))]

namespace Enterprise.Tests.Foundation
{
    /// <summary>
    /// Read and Write must mirror each other, one string in the same order, or the two ends would
    /// misread each other's payload.
    /// </summary>
    public class EchoData : ISerialize
    {
        public string Text { get; set; }

        public void Read(IReader reader) => Text = reader.ReadString();

        public void Write(IWriter writer) => writer.WriteString(Text);
    }

    /// <summary> The hosted service: request 1 answers with the text in upper case. </summary>
    public class EchoService : Service
    {
        /// <summary>
        /// The proxy passes this same Guid to its base constructor, which pairs the proxy with this
        /// service.
        /// </summary>
        public static readonly Guid ServiceGuid = new Guid("{5B0F4A43-0D4B-4C52-9C0B-7E1A8D1F2A11}");

        private readonly ILoggerFactory _loggerFactory;

        public EchoService(ILoggerFactory loggerFactory) : base(ServiceGuid, "Echo")
        {
            _loggerFactory = loggerFactory;
        }

        protected override ILoggerFactory GetLoggerFactory() => _loggerFactory;

        protected override Syrator.Foundation.Settings LoadSettings() => null;

        /// <summary>
        /// Id 1 replies, 2 returns the failure as data, 4 raises an event, and any other id, such
        /// as 3, throws; the caller sees that as UnexpectedException.
        /// </summary>
        protected override object ProcessRequest(ushort requestId, IReader requestData)
        {
            // The payload is read before the switch, so every request id, including unknown ones,
            // must carry EchoData.
            var data = requestData.ReadObject<EchoData>();
            switch (requestId)
            {
                case 1:
                    return new ReplyData(new EchoData { Text = data.Text.ToUpperInvariant() });
                case 2:
                    // A failure the service reports to the caller.
                    return new ExceptionContainer(new ArgumentException(data.Text));
                case 4:
                    // Raises event 2 with the text to the subscribers.
                    RaiseEvent(2, new EventData(data));
                    // No reply data, which matches the non-generic InvokeRequest that Raise uses.
                    return null;
                default:
                    throw new InvalidOperationException(data.Text);
            }
        }
    }

    public class EchoServiceFactory : ServiceFactory
    {
        protected override Service CreateService(ILoggerFactory loggerFactory) => new EchoService(loggerFactory);
    }

    public class EchoProxy : Proxy
    {
        public EchoProxy() : base(EchoService.ServiceGuid)
        {
        }

        public string Echo(string text) => Invoke(1, text);

        public string Invoke(ushort requestId, string text) => InvokeRequest<EchoData>(requestId, new RequestData(new EchoData { Text = text }), 5000).Text;

        public void Raise(string text) => InvokeRequest(4, new RequestData(new EchoData { Text = text }), 5000);

        public void Subscribe(byte eventId) => SubscribeEvent(eventId, true);

        public System.Collections.Concurrent.BlockingCollection<string> Events { get; } = new System.Collections.Concurrent.BlockingCollection<string>();

        /// <summary>
        /// The event id and text are joined, so event 2 with "news" arrives as "2:news"; the
        /// blocking queue lets the test wait for an event that arrives asynchronously.
        /// </summary>
        public override void RaiseEvent(byte eventId, IReader eventData) => Events.Add(eventId + ":" + eventData.ReadObject<EchoData>().Text);
    }

    public class EchoClientConnection : ClientConnection
    {
        public EchoClientConnection(ILoggerFactory loggerFactory, ConnectionSettings settings)
            : base(loggerFactory, settings, false, Guid.Empty, Guid.NewGuid())
        {
        }

        public EchoProxy Echo { get; private set; }

        /// <summary>
        /// Echo stays null until this runs, after the base proxies are created.
        /// </summary>
        protected override void CreateProxies()
        {
            base.CreateProxies();
            Echo = CreateProxy<EchoProxy>();
        }
    }

    [Collection("Short connect timeouts")]
    public class MessagingTests
    {
        private class HostCallback : IHostCallback
        {
            public void OnSettingsChanged()
            {
            }
        }

        /// <summary>
        /// Port 0 lets the operating system choose a free port; the listener is stopped so the host
        /// can bind that port.
        /// </summary>
        private static int GetFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void RequestToHostedServiceIsAnsweredOverTcpLoopback()
        {
            var loggerFactory = NullLoggerFactory.Instance;
            var port = GetFreePort();

            var hostSettings = new HostSettings();
            hostSettings.Services.Add(new LocalServiceSettings { Id = 1, FilePath = typeof(EchoService).Assembly.Location });
            // The list includes 1, the Id given to the echo service above.
            hostSettings.SetHostEndpoint("127.0.0.1", port, services: new System.Collections.Generic.List<byte> { 0, 1 });

            Host.Initialize(loggerFactory, hostSettings, new HostCallback());
            // Connections are allowed before any client connects; the connection made below
            // depends on that.
            Host.AllowConnections(true);
            try
            {
                var settings = new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = port } };
                var connection = new EchoClientConnection(loggerFactory, settings);
                try
                {
                    // Initialize connects (InitialConnect) and begins the session.
                    connection.Initialize();
                    Assert.True(connection.IsConnected);

                    Assert.Equal("HELLO", connection.Echo.Echo("hello"));

                    // A reported failure reaches the caller as it was thrown; any other one as an
                    // UnexpectedException, and the connection stays usable.
                    Assert.Equal("bad", Assert.Throws<ArgumentException>(() => connection.Echo.Invoke(2, "bad")).Message);
                    // Request 3 reaches the default branch, and the next echo shows the same
                    // connection still answers.
                    Assert.Throws<UnexpectedException>(() => connection.Echo.Invoke(3, "boom"));
                    Assert.Equal("AGAIN", connection.Echo.Echo("again"));
                }
                finally
                {
                    connection.Terminate();
                }
            }
            finally
            {
                Host.Terminate();
            }
        }

        [Fact]
        public void SubscribingToAllEventsAfterOneEventDeliversTheOthersToo()
        {
            var loggerFactory = NullLoggerFactory.Instance;
            var port = GetFreePort();

            var hostSettings = new HostSettings();
            hostSettings.Services.Add(new LocalServiceSettings { Id = 1, FilePath = typeof(EchoService).Assembly.Location });
            hostSettings.SetHostEndpoint("127.0.0.1", port, services: new System.Collections.Generic.List<byte> { 0, 1 });

            Host.Initialize(loggerFactory, hostSettings, new HostCallback());
            Host.AllowConnections(true);
            try
            {
                var connection = new EchoClientConnection(loggerFactory, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = port } });
                try
                {
                    connection.Initialize();
                    connection.Echo.Subscribe(1);
                    // Only event 1 was subscribed by id, so event 2 reaches the proxy only through
                    // the all-events subscription.
                    connection.Echo.SubscribeAllEvents(true);

                    connection.Echo.Raise("news");

                    // TryTake waits up to 5000 milliseconds and fails the test if no event
                    // arrives.
                    Assert.True(connection.Echo.Events.TryTake(out var received, 5000));
                    Assert.Equal("2:news", received);
                }
                finally
                {
                    connection.Terminate();
                }
            }
            finally
            {
                Host.Terminate();
            }
        }
    }
}
