/*
 * Exercises the client library's HTTP calls, its raw TCP relay read and its offline queue, all
 * against services run inside the test. Client() and QueueingClientWhileTheServiceIsDown each give
 * a client its own fresh temporary config directory. The HTTP tests talk to an HttpListener that
 * Serve answers on a background thread, and Serve records every request in Seen. The queue tests
 * point the client at a port where nothing listens, then open the SQLite queue database the client
 * keeps under its config directory and inspect its rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Fenletec.PosLib;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Fenletec client library's calls against a loopback loyalty service.</summary>
    [Collection("Fenletec client library")] // its base URL is static, shared by every client
    public class FenletecPosClientTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _baseUrl;
        /// <summary>
        /// Holds each request as its method, path and Authorization header joined by spaces; the
        /// Serve thread adds to it under a lock, and tests read it to check what the client sent.
        /// </summary>
        public readonly List<string> Seen = new List<string>();

        public FenletecPosClientTests()
        {
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // HttpListener can take that same port for its prefix.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            _baseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(_baseUrl + "/");
            _listener.Start();
            // A background thread, so the test run can end even while Serve is still blocked
            // waiting for a request.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing the listener makes the pending GetContext in Serve throw, which ends its loop.
        /// </summary>
        public void Dispose() => _listener.Close();

        // Answers as the service does: a user looked up by phone, a check-in that earns a point per
        // dollar of the receipt, a payment that echoes its amount.
        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Dispose has closed the listener, and the thread then ends
                // quietly.
                try { ctx = _listener.GetContext(); } catch { return; }
                var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                var path = ctx.Request.Url.AbsolutePath;
                lock (Seen) Seen.Add(ctx.Request.HttpMethod + " " + path + " " + ctx.Request.Headers["Authorization"]);
                string answer = null;
                // Only this one phone is known. Any other lookup, like any unknown path, leaves
                // answer null and gets a 404 with an empty JSON body. A check-in earns
                // receipt_amount cast to int, so the fraction drops: a 12.75 receipt earns 12.
                if (path == "/api/pos/users/search" && ctx.Request.QueryString["phone"] == "5551234567")
                    answer = "{\"id\":\"u1\",\"phone\":\"5551234567\",\"email\":\"ann@example.com\",\"balance\":{\"banked_rewards\":4.5,\"membership_level\":\"gold\"}}";
                else if (path == "/api/pos/checkins")
                    answer = "{\"id\":\"c1\",\"points_earned\":" + (int)(double)JObject.Parse(body)["receipt_amount"] + "}";
                else if (path == "/api/pos/payments")
                    answer = "{\"transaction_no\":\"" + JObject.Parse(body)["transaction_no"] + "\",\"status\":\"processing\"}";
                ctx.Response.StatusCode = answer == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// Each call gets its own GUID-named config directory under the temp path, so no two
        /// clients share config files or a queue database.
        /// </summary>
        private FenletecPosClient Client()
        {
            var dir = Path.Combine(Path.GetTempPath(), "fenletec-" + Guid.NewGuid().ToString("N"));
            return new FenletecPosClient(new FenletecConfiguration
            {
                LocationKey = "L1",
                BusinessKey = "B1",
                Environment = FenletecEnvironment.PRODUCTION,
                POSUrl = _baseUrl,
                ISLUrl = _baseUrl,
                ConfigPath = dir
            });
        }

        /// <summary>
        /// Runs one client through a lookup, a check-in and a payment. The expected values come
        /// from Serve: 4.5 banked rewards from its fixed user, 12 points from truncating 12.75, and
        /// the transaction number echoed back.
        /// </summary>
        [Fact]
        public void LooksUpAUserChecksInAndPays()
        {
            var client = Client();

            var user = client.UserLookup(new UserLookupRequest { Phone = "5551234567" });
            Assert.Equal(ResponseStatus.OK, user.Status);
            Assert.Equal("ann@example.com", user.Data.Email);
            Assert.Equal(4.5, user.Data.Balance.BankedRewards);

            var checkin = client.Checkin(new CheckinRequest { Phone = "5551234567", ReceiptAmount = 12.75 });
            Assert.Equal(ResponseStatus.OK, checkin.Status);
            Assert.Equal(12, checkin.Data.PointsEarned);

            var payment = client.PaymentInitiate(new PaymentCreateRequest { Payable = 9.5, TransactionNo = "T42" });
            Assert.Equal(ResponseStatus.OK, payment.Status);
            Assert.Equal("T42", payment.Data.TransactionNo);

            // The location and business keys from the configuration reach the service in the
            // Authorization header of the lookup.
            Assert.Contains("GET /api/pos/users/search Token token=L1,btoken=B1", Seen);
        }

        /// <summary>
        /// The payment's transaction number must survive the round trip, through the request body
        /// and Serve's echo, with its non-ASCII character unchanged.
        /// </summary>
        [Fact]
        public void AccentedTextReachesTheServiceIntact()
        {
            var payment = Client().PaymentInitiate(new PaymentCreateRequest { Payable = 9.5, TransactionNo = "Zoë-7" });
            Assert.Equal("Zoë-7", payment.Data.TransactionNo);
        }

        [Fact]
        public void RelayReplySentInTwoPartsIsReadWhole()
        {
            // Acts as the relay on a free loopback port; the thread below serves exactly one
            // connection.
            var relay = new TcpListener(IPAddress.Loopback, 0);
            relay.Start();
            var reply = Encoding.ASCII.GetBytes("{\"message\":\"" + new string('x', 200) + "\",\"status\":\"OK\"}");
            var serve = new Thread(() =>
            {
                using (var c = relay.AcceptTcpClient())
                {
                    var s = c.GetStream();
                    // Reads the request once, without parsing it, before replying.
                    s.Read(new byte[4096], 0, 4096);
                    // Sends the first 20 bytes, pauses 800 ms, then sends the rest, so a client
                    // that stopped after its first read would return a cut-off reply.
                    s.Write(reply, 0, 20);
                    Thread.Sleep(800);
                    s.Write(reply, 20, reply.Length - 20);
                    // The connection then stays open until the client closes it or five seconds
                    // pass. The timeout's IOException is swallowed, so the thread ends either way.
                    s.ReadTimeout = 5000;
                    try { s.Read(new byte[16], 0, 16); } catch (IOException) { }
                }
            }) { IsBackground = true };
            serve.Start();

            // The relay's port is passed as the TCP target, and the answer is compared with the
            // reply as ASCII text, which is how the reply was built.
            var answer = Fenletec.PosLib.Common.AppUtility.TCPClient.SentRequest(
                new TCP { Host = "127.0.0.1", Port = ((IPEndPoint)relay.LocalEndpoint).Port }, new JObject { { "method", "MetaAPI" } });
            relay.Stop();

            Assert.Equal(Encoding.ASCII.GetString(reply), answer);
        }

        /// <summary>
        /// A client that queues its checks in its config path (the SDK path variable unset) and
        /// whose service is down; <paramref name="queue"/> opens its queue database.
        /// </summary>
        private static FenletecPosClient QueueingClientWhileTheServiceIsDown(out string queue)
        {
            // Takes a free port and releases it at once, so nothing listens there and every call
            // to this URL is refused, which forces the queueing path.
            var down = new TcpListener(IPAddress.Loopback, 0);
            down.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)down.LocalEndpoint).Port;
            down.Stop();
            var dir = Path.Combine(Path.GetTempPath(), "fenletec-" + Guid.NewGuid().ToString("N"));
            // The queue database path inside the config directory, given as a SQLite connection
            // string for the tests to open.
            queue = "Data Source=" + Path.Combine(dir, "Data\\poslocal.db");
            return new FenletecPosClient(new FenletecConfiguration
            {
                LocationKey = "L1",
                BusinessKey = "B1",
                Environment = FenletecEnvironment.PRODUCTION,
                POSUrl = url,
                ISLUrl = url,
                ConfigPath = dir,
                IsQueueingEnabled = true
            });
        }

        [Fact]
        public void ACheckSentWhileTheServiceIsDownIsQueued()
        {
            var client = QueueingClientWhileTheServiceIsDown(out var queue);

            // The service is down: the check-in is kept in the queue, to be sent again later.
            client.Checkin(new CheckinRequest { Phone = "5551234567", ReceiptAmount = 12.75 });

            using (var db = new SQLiteConnection(queue))
            {
                db.Open();
                // Expects exactly one pending row for the check-ins endpoint whose stored receipt
                // details contain the phone number.
                Assert.Equal(1L, new SQLiteCommand("SELECT COUNT(*) FROM pending_request WHERE api_url LIKE '%/api/pos/checkins' AND receipt_details LIKE '%5551234567%'", db).ExecuteScalar());
            }
        }

        [Fact]
        public void ACheckQueuedWhileTheServiceIsDownPurgesTheQueuedChecksOlderThanNinetyDays()
        {
            var client = QueueingClientWhileTheServiceIsDown(out var queue);
            using (var db = new SQLiteConnection(queue))
            {
                db.Open();
                // The row goes in right after construction and before any call, so the client must
                // already have created pending_request by then; its created_at lies far more than
                // 90 days back.
                new SQLiteCommand("INSERT INTO pending_request (transaction_no, fenletec_key, created_at) VALUES ('T1', 'K1', '2000/01/01')", db).ExecuteNonQuery();
            }

            // The service is down: the check-in goes to the queue, whose checks older than 90 days are purged first.
            client.Checkin(new CheckinRequest { Phone = "5551234567", ReceiptAmount = 12.75 });

            using (var db = new SQLiteConnection(queue))
            {
                db.Open();
                // The old row is gone after the check-in was queued, which shows the purge ran as
                // part of queueing.
                Assert.Equal(0L, new SQLiteCommand("SELECT COUNT(*) FROM pending_request WHERE transaction_no = 'T1'", db).ExecuteScalar());
            }
        }

        [Fact]
        public void UnknownUserIsNotFound()
        {
            // This phone is not the one Serve knows, so the lookup gets a 404.
            var user = Client().UserLookup(new UserLookupRequest { Phone = "5550000000" });
            Assert.Equal(ResponseStatus.NOTFOUND, user.Status);
            Assert.Null(user.Data);
        }
    }
}
