/*
 * Tests the payment-switch library's listeners over loopback sockets. These are a TCP listener
 * bound by a port rule, a fep listener that hands framed requests to a session handler, an
 * outbound stay-connected link that puts a length header on each message, and an HTTP listener
 * service that answers through a handler delegate. The constructor writes ajbini.cfg, which allows
 * only the two ports picked once per process, and Dispose deletes it. Every test writes the same
 * contents, because the library reads the file only once.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SELVARA.Console;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// The payment-switch library's listeners (076): the TCP listener with its port rule from
    /// ajbini.cfg, the fep listener behind the stay-connected link, the link calling out to a host
    /// and the HTTP listener service.
    /// The library reads ajbini.cfg once per process, so every test here writes the same file.
    /// </summary>
    public sealed class SelvaraListenerTests : IDisposable
    {
        /// <summary>
        /// These ports are picked once per process because the config the library reads names them,
        /// and new values for a later test would not reach it.
        /// </summary>
        private static readonly int Allowed = FreePort();
        /// <summary>
        /// Passing Allowed keeps the two ports apart, since both must be in the allowed list.
        /// </summary>
        private static readonly int FepPort = FreePort(Allowed);
        private static readonly string Config = Path.Combine(Directory.GetCurrentDirectory(), "ajbini.cfg");

        /// <summary>
        /// Binds to port 0 so the OS hands out a free ephemeral port, then releases it. It retries
        /// while that port equals the one to avoid. The port is free only at that moment, so
        /// something else could take it before the test binds it.
        /// </summary>
        private static int FreePort(int other = 0)
        {
            while (true)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                if (port != other)
                    return port;
            }
        }

        public SelvaraListenerTests()
        {
            // The range names exactly the two picked ports, and the Deny action is what makes a
            // listener on any other port fail to start in the first test.
            File.WriteAllText(Config, "TCP_RestrictIncomingPortRange = \"" + Allowed + "," + FepPort + "\"\nTCP_RestrictIncomingPortAction = \"Deny\"\n");
        }

        public void Dispose()
        {
            File.Delete(Config);
        }

        [Fact]
        public void ListenerTakesARequestOnAnAllowedPortAndRefusesToStartOnAnother()
        {
            // Picks a port next to Allowed that is not in the list: one below when Allowed is the
            // top port, otherwise one above. If that neighbour is the fep port, it steps to one
            // below instead. For example, Allowed 50000 with FepPort 50001 gives 49999.
            int restricted = Allowed == 65535 ? Allowed - 1 : Allowed + 1;
            if (restricted == FepPort)
                restricted = Allowed - 1;
            var listener = new SELVARAListener(IPAddress.Loopback, Allowed);
            listener.Start();
            try
            {
                // The client connects before AcceptTcpClient is called. The listener's backlog
                // holds the pending connection until it is accepted.
                using (var pos = new TcpClient("127.0.0.1", Allowed))
                using (var accepted = listener.AcceptTcpClient())
                {
                    byte[] request = Encoding.ASCII.GetBytes("FIPAY-REQUEST");
                    pos.GetStream().Write(request, 0, request.Length);
                    var received = new byte[request.Length];
                    int read = 0;
                    // One Read may return fewer bytes than were written, so reading loops until
                    // all 13 request bytes have arrived.
                    while (read < received.Length)
                        read += accepted.GetStream().Read(received, read, received.Length - read);
                    Assert.Equal("FIPAY-REQUEST", Encoding.ASCII.GetString(received));
                }
            }
            finally
            {
                // The listener is stopped before the restricted port is tried, so the allowed port
                // is released whether or not the exchange succeeded.
                listener.Stop();
            }

            // Assert.Throws matches the exact type, so Start must throw Exception itself; a
            // subclass would fail the test.
            Assert.Throws<Exception>(() => new SELVARAListener(IPAddress.Loopback, restricted).Start());
        }

        [Fact]
        public void FepListenerHandsAFramedRequestToTheSessionAndSendsTheReplyBack()
        {
            var link = new Connect_And_Stay_Connected_Connection_Class("POS") { AllowMultipleIncoming = true };
            string request = null;
            // The Ex event also carries the socket and sender. Here the handler records the
            // request text and answers through SendData on the same link.
            link.OnSessionEventControlEx += (socket, sessionEvent, error, data, from) =>
            {
                if (sessionEvent == Connect_And_Stay_Connected_Connection_Class.Session_Events.Incoming_Data)
                {
                    request = BaseRout.GetString(data);
                    link.SendData("APPROVED " + request);
                }
            };
            try
            {
                // The fep listener uses FepPort, the second port in the allowed list, so the port
                // rule lets it start.
                link.ListenIncoming("POS", FepPort, "", "*PRIVOZO", true);
                using (var pos = new TcpClient("127.0.0.1", FepPort))
                {
                    pos.ReceiveTimeout = 10000;
                    // STX and ETX bytes frame the sale. The asserts show that the session sees
                    // only the text between them and that the reply comes back framed the same
                    // way.
                    byte[] sale = Encoding.ASCII.GetBytes("\u0002SALE 1.00\u0003");
                    pos.GetStream().Write(sale, 0, sale.Length);
                    var reply = new StringBuilder();
                    // Reads one byte at a time until the reply ends with ETX or the stream closes.
                    // The ten-second receive timeout ends the wait if no reply comes.
                    for (int b; !reply.ToString().EndsWith("\u0003") && (b = pos.GetStream().ReadByte()) >= 0;)
                        reply.Append((char)b);
                    Assert.Equal("SALE 1.00", request);
                    Assert.Equal("\u0002APPROVED SALE 1.00\u0003", reply.ToString());
                }
            }
            finally
            {
                link.StopListening();
            }
        }

        [Fact]
        public void StayConnectedLinkCallsTheHostAndFramesEachWayWithALengthHeader()
        {
            var host = new TcpListener(IPAddress.Loopback, 0);
            host.Start();
            var link = new Connect_And_Stay_Connected_Connection_Class("Host");
            var replies = new System.Collections.Concurrent.BlockingCollection<string>();
            link.OnSessionEventControl += (sessionEvent, error, data, description) =>
            {
                if (sessionEvent == Connect_And_Stay_Connected_Connection_Class.Session_Events.Incoming_Data)
                    replies.Add(BaseRout.GetString(data));
            };
            try
            {
                link.CallRemote("Host", "127.0.0.1", ((IPEndPoint)host.LocalEndpoint).Port, "", "*INTNOH 0", 0);
                using (var fromLink = host.AcceptTcpClient())
                {
                    // The connection finishes after CallRemote returns, so the test polls
                    // isConnected every 100 ms, up to 100 times (about ten seconds), before
                    // sending.
                    for (int wait = 0; !link.isConnected() && wait < 100; wait++)
                        System.Threading.Thread.Sleep(100);
                    Assert.Equal(Connect_And_Stay_Connected_Connection_Class.Session_Errors.Success, link.SendData("AUTH 1.00"));
                    // Eleven bytes: a two-byte big-endian length of 9 for the nine characters of
                    // AUTH 1.00, then the text itself.
                    var request = new byte[11];
                    for (int read = 0; read < request.Length;)
                        read += fromLink.GetStream().Read(request, read, request.Length - read);
                    Assert.Equal("\u0000\u0009AUTH 1.00", Encoding.ASCII.GetString(request));

                    // The host's reply uses the same kind of header, 8 for APPROVED. The handler
                    // receives the text without it, and TryTake waits up to ten seconds for it.
                    byte[] approval = Encoding.ASCII.GetBytes("\u0000\u0008APPROVED");
                    fromLink.GetStream().Write(approval, 0, approval.Length);
                    Assert.True(replies.TryTake(out string reply, 10000));
                    Assert.Equal("APPROVED", reply);
                }
            }
            finally
            {
                link.Dispose();
                host.Stop();
            }
        }

        [Fact]
        public void StayConnectedLinkHandsOnEveryReplyOfOneRead()
        {
            var host = new TcpListener(IPAddress.Loopback, 0);
            host.Start();
            var link = new Connect_And_Stay_Connected_Connection_Class("Host");
            var replies = new System.Collections.Concurrent.BlockingCollection<string>();
            link.OnSessionEventControl += (sessionEvent, error, data, description) =>
            {
                if (sessionEvent == Connect_And_Stay_Connected_Connection_Class.Session_Events.Incoming_Data)
                    replies.Add(BaseRout.GetString(data));
            };
            try
            {
                link.CallRemote("Host", "127.0.0.1", ((IPEndPoint)host.LocalEndpoint).Port, "", "*EQUIFAX", 0);
                using (var fromLink = host.AcceptTcpClient())
                {
                    for (int wait = 0; !link.isConnected() && wait < 100; wait++)
                        System.Threading.Thread.Sleep(100);
                    // Both replies are sent in a single write, so one read on the link can hold
                    // both. Each must still reach the handler as its own Incoming_Data event, in
                    // order.
                    byte[] twoReplies = Encoding.ASCII.GetBytes("\u0000\u000aAPPROVED\u0000\u000aDECLINED");
                    fromLink.GetStream().Write(twoReplies, 0, twoReplies.Length);
                    Assert.True(replies.TryTake(out string first, 10000));
                    Assert.Equal("APPROVED", first);
                    Assert.True(replies.TryTake(out string second, 10000));
                    Assert.Equal("DECLINED", second);
                }
            }
            finally
            {
                link.Dispose();
                host.Stop();
            }
        }

        [Fact]
        public void HttpListenerServiceSendsTheReplyBytesOfItsHandler()
        {
            int port = FreePort();
            var service = new myWebClient_ServerService();
            // When the handler returns bytes, the service sends exactly those bytes as the reply
            // body.
            service.on_process_data_transaction_handler += (VPSHttpListenerReq req, byte[] body, VPSHttpListenerResp resp, ref string html, string ip) =>
                Encoding.ASCII.GetBytes("APPROVED " + Encoding.ASCII.GetString(body));
            // The POST below is retried because the listener may not yet be accepting when
            // DoListener returns.
            service.DoListener("selvara", new[] { port }, new int[0]);

            string reply = null;
            // Retries every 100 ms. The exception filter stops catching once attempt reaches 50,
            // so a listener that never answers fails the test after about five seconds instead of
            // looping forever.
            for (int attempt = 0; reply == null; attempt++)
            {
                try
                {
                    using (var pos = new WebClient())
                        reply = pos.UploadString("http://127.0.0.1:" + port + "/selvara/", "SALE 1.00");
                }
                catch (WebException) when (attempt < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            Assert.Equal("APPROVED SALE 1.00", reply);
        }

        [Fact]
        public void HttpListenerServiceRoutesAPostToItsHandler()
        {
            int port = FreePort();
            var service = new myWebClient_ServerService();
            service.on_process_data_transaction_handler += (VPSHttpListenerReq req, byte[] body, VPSHttpListenerResp resp, ref string html, string ip) =>
            {
                html = "APPROVED " + Encoding.ASCII.GetString(body) + " from " + ip;
                return null;
            };
            service.DoListener("selvara", new[] { port }, new int[0]);

            string reply = null;
            for (int attempt = 0; reply == null; attempt++)
            {
                try
                {
                    using (var pos = new WebClient())
                        reply = pos.UploadString("http://127.0.0.1:" + port + "/selvara/", "SALE 1.00");
                }
                catch (WebException) when (attempt < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            Assert.Equal("APPROVED SALE 1.00 from 127.0.0.1", reply);
        }
    }
}
