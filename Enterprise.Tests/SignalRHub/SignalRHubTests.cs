/*
 * Hosts the hub in-process with OWIN on a free loopback port, configured by SignalRStartup for
 * LocationId, and drives it with InStoreHubClientInterface clients built by Client. Each test adds
 * its proxy handlers, connects, joins a group and checks routing: broadcasts reach the secondary
 * and orb groups, a secondary's request is answered by the client in the primary group, a client
 * of another location is refused, and a request with no primary fails. xUnit builds the class per
 * test, so every test gets its own host, stopped in Dispose.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using InStore.SignalR;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Owin.Hosting;
using Xunit;

namespace Enterprise.Tests.SignalRHub
{
    public class SignalRHubTests : IDisposable
    {
        private const string LocationId = "location-7";
        private readonly string _url;
        private readonly IDisposable _host;

        public SignalRHubTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 picks a free port; the listener is stopped before WebApp.Start binds it.
            _url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            var startup = new SignalRStartup(NullLogger<SignalRStartup>.Instance, NullLogger<InStoreHub>.Instance);
            // The hub accepts calls only from clients created with this location id, as the
            // refusal test shows.
            _host = WebApp.Start(new StartOptions(_url), app => startup.Configuration(app, LocationId));
        }

        public void Dispose() => _host.Dispose();

        /// <summary>
        /// Returns the proxy beside the client so a test can add handlers before
        /// ConnectToHubWithRetry opens the connection.
        /// </summary>
        private (InStoreHubClientInterface, IHubProxy) Client(string locationId)
        {
            var client = new InStoreHubClientInterface(NullLogger<InStoreHubClientInterface>.Instance, new NoService(), locationId);
            return (client, client.InitializeHubConnection(_url));
        }

        [Fact]
        public async Task ClientsJoinGroupsBroadcastAndRequestsAreAnsweredByThePrimary()
        {
            var (primary, primaryProxy) = Client(LocationId);
            var connected = new TaskCompletionSource<HubConnectionStatus>();
            primaryProxy.On<HubConnectionStatus>("OnClientConnected", s => connected.TrySetResult(s));
            // The primary answers each OnSendRequest by passing the request's Guid back to
            // SendClientResponse, which lets the hub match the reply to the secondary's
            // SendRequest below, where it reads "answer to price".
            primaryProxy.On<Guid, HubRequestData>("OnSendRequest", (id, request) => primary.SendClientResponse(id, new HubReplyData("answer to " + request.Request)));
            await primary.ConnectToHubWithRetry();
            // OnClientConnected reports the primary as Offline because no client has joined the
            // primary group yet.
            Assert.Equal(SignalRPrimaryStatus.Offline, (await connected.Task).PrimaryStatus);
            Assert.True(await primary.JoinPrimaryGroup());

            var (secondary, secondaryProxy) = Client(LocationId);
            var broadcast = new TaskCompletionSource<HubReplyData>();
            secondaryProxy.On<HubReplyData>("OnBroadcastReceived", r => broadcast.TrySetResult(r));
            await secondary.ConnectToHubWithRetry();
            Assert.True(await secondary.JoinSecondaryGroup());

            Assert.True(await primary.Broadcast(new HubReplyData("menu changed")));
            Assert.Equal("menu changed", (await broadcast.Task).Reply);

            var reply = await secondary.SendRequest(new HubRequestData("price"));
            Assert.Equal("answer to price", reply.Reply);
            primary.DisconnectFromHub();
            secondary.DisconnectFromHub();
        }

        [Fact]
        public async Task OrbClientsGetTheOrbBroadcasts()
        {
            var (orb, orbProxy) = Client(LocationId);
            var received = new TaskCompletionSource<HubReplyData>();
            orbProxy.On<HubReplyData>("OnOrbBroadcastReceived", r => received.TrySetResult(r));
            await orb.ConnectToHubWithRetry();
            Assert.True(await orb.JoinOrbGroup());

            // The register joins no group, yet BroadcastToOrb still reaches the orb group member.
            var (register, _) = Client(LocationId);
            await register.ConnectToHubWithRetry();
            Assert.True(await register.BroadcastToOrb(new HubReplyData("order 12 ready")));

            Assert.Equal("order 12 ready", (await received.Task).Reply);
            orb.DisconnectFromHub();
            register.DisconnectFromHub();
        }

        [Fact]
        public async Task CallsWithATokenOfAnotherLocationAreRefused()
        {
            var (other, _) = Client("another-location");
            await other.ConnectToHubWithRetry();

            // A client of another location can connect, but its hub calls throw
            // InvalidOperationException with a message containing "not authorized".
            var refusal = await Assert.ThrowsAsync<InvalidOperationException>(() => other.JoinPrimaryGroup());
            Assert.Contains("not authorized", refusal.Message);
            await Assert.ThrowsAsync<InvalidOperationException>(() => other.Broadcast(new HubReplyData("menu changed")));
            other.DisconnectFromHub();
        }

        [Fact]
        public async Task RequestWithNoPrimaryConnectedGetsAnError()
        {
            var (secondary, _) = Client(LocationId);
            await secondary.ConnectToHubWithRetry();
            Assert.True(await secondary.JoinSecondaryGroup());

            // With no client in the primary group, SendRequest throws UnexpectedException instead
            // of returning a reply.
            await Assert.ThrowsAsync<Syrator.Foundation.UnexpectedException>(() => secondary.SendRequest(new HubRequestData("price")));
            secondary.DisconnectFromHub();
        }

        /// <summary>
        /// Reports no Windows service loaded or running, and every load, start or stop attempt
        /// returns false.
        /// </summary>
        internal sealed class NoService : ICommunicationHubWindowsServiceController
        {
            public bool IsServiceLoaded => false;
            public bool IsServiceRunning => false;
            public bool LoadService() => false;
            public bool Start() => false;
            public bool Stop() => false;
        }
    }
}
