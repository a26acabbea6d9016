// Stand-in for the Veldalix loyalty web service that the Veldalix loyalty plug-in (157) calls:
// identifying a member (balances and eligible discounts, opening a transaction) and voiding a
// transaction. A small HTTP server on loopback (HttpListener) that checks the x-api-key header and
// holds its members and transactions in memory. Only the endpoints and fields the plug-in uses are
// served; an error answers with a non-success status and a {code, message} body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.Veldalix
{
    /// <summary>
    /// Requests are served one at a time on a single background thread, each under the lock on the
    /// member table, and that lock also guards the transaction table. A member added by AddMember
    /// is found by identify, which opens a transaction; PUT void can close that transaction only
    /// once, and IsVoided reads the outcome. All state lives in memory and ends with Dispose.
    /// </summary>
    public class VeldalixLoyaltyService : IDisposable
    {
        private class Member
        {
            public string Id;
            public string Name;
            public long Points;
            public string[] DiscountProductIds;
        }

        private readonly Dictionary<string, Member> _members = new Dictionary<string, Member>();
        private readonly Dictionary<string, bool> _transactions = new Dictionary<string, bool>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiKey;

        /// <summary>Starts the service on a free loopback port; clients send this API key.</summary>
        public VeldalixLoyaltyService(string apiKey)
        {
            _apiKey = apiKey;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            EndpointUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(EndpointUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string EndpointUrl { get; }

        /// <summary>A member found by this identifier (card or phone), with points and the products of its eligible discounts.</summary>
        public void AddMember(string identifier, string id, string name, long points, params string[] discountProductIds)
        {
            lock (_members) _members[identifier] = new Member { Id = id, Name = name, Points = points, DiscountProductIds = discountProductIds };
        }

        public bool IsVoided(string transactionId)
        {
            lock (_members) return _transactions.TryGetValue(transactionId, out var voided) && voided;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                int status;
                JObject answer;
                try
                {
                    lock (_members) status = Handle(context.Request, out answer);
                }
                catch (Exception ex)
                {
                    status = 500;
                    answer = Error("ERROR", ex.Message);
                }

                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request, out JObject answer)
        {
            if (request.Headers["x-api-key"] != _apiKey)
            {
                answer = Error("UNAUTHORIZED", "Invalid API key");
                return 401;
            }

            var path = request.Url.AbsolutePath;
            if (request.HttpMethod == "POST" && path == "/identify")
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                var identifier = (string)JObject.Parse(body)["identifier"];
                if (identifier == null || !_members.TryGetValue(identifier, out var member))
                {
                    answer = Error("USER_NOT_FOUND", "Loyalty user not found");
                    return 404;
                }

                var transactionId = Guid.NewGuid().ToString();
                _transactions[transactionId] = false;
                var discounts = new JArray();
                foreach (var productId in member.DiscountProductIds)
                {
                    discounts.Add(new JObject { ["productId"] = productId });
                }

                answer = new JObject
                {
                    ["transactionId"] = transactionId,
                    ["loyaltyUser"] = new JObject { ["id"] = member.Id, ["name"] = member.Name },
                    ["balances"] = new JArray(new JObject { ["amount"] = member.Points, ["currency"] = "POINTS" }),
                    ["eligibleDiscounts"] = discounts
                };
                return 200;
            }

            const string transactionPrefix = "/transaction/pos/";
            if (request.HttpMethod == "PUT" && path.StartsWith(transactionPrefix) && path.EndsWith("/void"))
            {
                var transactionId = path.Substring(transactionPrefix.Length, path.Length - transactionPrefix.Length - "/void".Length);
                if (!_transactions.TryGetValue(transactionId, out var voided) || voided)
                {
                    answer = Error("TRANSACTION_NOT_FOUND", "No open transaction " + transactionId);
                    return 404;
                }

                _transactions[transactionId] = true;
                answer = new JObject { ["transactionId"] = transactionId };
                return 200;
            }

            answer = Error("NOT_FOUND", "Unknown request " + path);
            return 404;
        }

        private static JObject Error(string code, string message) => new JObject { ["code"] = code, ["message"] = message };

        public void Dispose() => _listener.Close();
    }
}
