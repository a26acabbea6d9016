/*
 * Loads an SMS provider plug-in by the senderType in a JSON configuration and checks sends against
 * a loopback SMS service. The constructor starts that service on a free port with the accepted
 * user and password. It also registers a WebRequest prefix, so requests the plug-in makes to its
 * fixed service address are rebuilt against the loopback address.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.EzTexting;
using Syrator.Sms;
using Syrator.Sms.Core;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>SMS through the provider factory loading the EzTexting plug-in by name.</summary>
    public class SmsTests : IDisposable
    {
        private readonly EzTextingService _service;

        public SmsTests()
        {
            _service = new EzTextingService(FreePort(), "store", "secret");
            // The plug-in posts to the service's fixed address; the test hands that address on to the
            // loopback replacement.
            Redirect.BaseAddress = _service.BaseAddress;
            // RegisterPrefix applies to every WebRequest.Create call in the process for URLs that
            // start with this prefix.
            WebRequest.RegisterPrefix("https://app.eztexting.com/", new Redirect());
        }

        public void Dispose() => _service.Dispose();

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private sealed class Redirect : IWebRequestCreate
        {
            public static string BaseAddress;
            /// <summary>
            /// Appends the request's path and query, with the leading slash removed, to the
            /// loopback base address.
            /// </summary>
            public WebRequest Create(Uri uri) => WebRequest.CreateHttp(BaseAddress + uri.PathAndQuery.TrimStart('/'));
        }

        /// <summary>
        /// The user and password are pasted into the JSON text as they are, so they must not
        /// contain quotes or backslashes.
        /// </summary>
        private static ISendSms Provider(string user, string password) =>
            new SmsProviderFactory(NullLoggerFactory.Instance).CreateSmsProvider(
                "{\"senderType\":\"EzTexting\",\"User\":\"" + user + "\",\"Password\":\"" + password + "\"}");

        [Fact]
        public void SendsATextThroughTheLoadedPlugIn()
        {
            var sms = Provider("store", "secret");
            Assert.Equal("Syrator.Sms.EzTexting", sms.GetType().Assembly.GetName().Name);

            sms.Send("5551234567", "Your order is ready", "1");

            // The service queues each accepted text as a pair of phone number and message.
            Assert.True(_service.Sent.TryDequeue(out var sent));
            Assert.Equal("5551234567", sent.Item1);
            Assert.Equal("Your order is ready", sent.Item2);
        }

        [Fact]
        public void ARefusedSendThrowsWithTheServiceReason()
        {
            // The service refuses the wrong password, and the provider throws SmsException
            // carrying the service's reason in its message.
            var error = Assert.Throws<SmsException>(() => Provider("store", "wrong").Send("5551234567", "hi", "2"));
            Assert.Contains("password is not valid", error.Message);
        }

        [Fact]
        public void AnUnknownSenderTypeGivesNoProvider()
        {
            // A senderType with no matching plug-in yields null instead of an exception.
            Assert.Null(new SmsProviderFactory(NullLoggerFactory.Instance).CreateSmsProvider("{\"senderType\":\"pager\"}"));
        }
    }
}
