// Stand-in for the SessionM loyalty service that the SessionM loyalty plug-in (158, SessionMClient)
// calls: user lookup (with the user's offers and points), offer lock, unlock and reinstate,
// transactions sent on close and reopen, and employee upload. A small HTTP server on loopback
// (HttpListener) that checks the "Authorization: Basic <api key>" header and holds its users,
// offers, transactions and employees in memory. An offer is locked by one transaction at a time
// and is redeemed when that transaction is sent closed; a closed transaction earns its user a point
// a whole currency unit of its subtotal. Errors answer with a non-success status and
// {status, errors: {Code, Message}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.SessionM
{
    public class SessionMLoyaltyService : IDisposable
    {
        private class User
        {
            public string Id, Email, Phone, FirstName, LastName;
            public decimal Points;
        }

        private class Offer
        {
            public string ReferenceId, UserId, Name, PosDiscountId, TtlCode, Status = "AVAILABLE", LockedBy;
            public decimal Amount;
        }

        private readonly List<User> _users = new List<User>();
        private readonly List<Offer> _offers = new List<Offer>();
        private readonly Dictionary<string, decimal> _pointsEarned = new Dictionary<string, decimal>();
        private readonly Dictionary<string, string> _employees = new Dictionary<string, string>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiKey;

        /// <summary>Starts the service on a free loopback port; clients send this API key.</summary>
        public SessionMLoyaltyService(string apiKey)
        {
            _apiKey = apiKey;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; }

        public void AddUser(string id, string email, string phone, string firstName, string lastName, decimal points)
        {
            lock (_users) _users.Add(new User { Id = id, Email = email, Phone = phone, FirstName = firstName, LastName = lastName, Points = points });
        }

        /// <summary>An offer of a fixed amount held by the user; ttlCode is the short code a guest can show instead of its id.</summary>
        public void AddOffer(string userId, string referenceId, string name, decimal amount, string posDiscountId = null, string ttlCode = null)
        {
            lock (_users) _offers.Add(new Offer { UserId = userId, ReferenceId = referenceId, Name = name, Amount = amount, PosDiscountId = posDiscountId, TtlCode = ttlCode });
        }

        /// <summary>AVAILABLE, LOCKED or REDEEMED.</summary>
        public string OfferStatus(string referenceId)
        {
            lock (_users) return _offers.Single(o => o.ReferenceId == referenceId).Status;
        }

        /// <summary>The transaction that locked or redeemed the offer, null when it is free.</summary>
        public string OfferTransaction(string referenceId)
        {
            lock (_users) return _offers.Single(o => o.ReferenceId == referenceId).LockedBy;
        }

        public decimal PointsOf(string userId)
        {
            lock (_users) return _users.Single(u => u.Id == userId).Points;
        }

        /// <summary>The uploaded employee's "first last", null when none was uploaded.</summary>
        public string EmployeeName(string employeeId)
        {
            lock (_users) return _employees.TryGetValue(employeeId, out var name) ? name : null;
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
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }

                    lock (_users) status = Handle(context.Request, string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body), out answer);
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

        private int Handle(HttpListenerRequest request, JObject body, out JObject answer)
        {
            if (request.Headers["Authorization"] != "Basic " + _apiKey)
            {
                answer = Error("UNAUTHORIZED", "Invalid API key");
                return 401;
            }

            var payload = body["request_payload"] as JObject ?? new JObject();
            switch (request.Url.AbsolutePath.Trim('/').ToLowerInvariant())
            {
                case "lookup":
                    return Lookup(payload, out answer);
                case "lock":
                    return Lock(payload, out answer);
                case "unlock":
                    return Release(payload, "LOCKED", out answer);
                case "reinstate":
                    return Release(payload, "REDEEMED", out answer);
                case "send_transaction":
                    return SendTransaction(payload, out answer);
                case "upload_employees":
                    foreach (var employee in payload["employees"] ?? new JArray())
                    {
                        _employees[(string)employee["employee_id"]] = $"{employee["first_name"]} {employee["last_name"]}";
                    }
                    answer = Ok(null);
                    return 200;
                default:
                    answer = Error("NOT_FOUND", "Unknown request " + request.Url.AbsolutePath);
                    return 404;
            }
        }

        private int Lookup(JObject payload, out JObject answer)
        {
            string email = (string)payload["email"], phone = Digits((string)payload["phone"]), userId = (string)payload["user_id"];
            var user = _users.FirstOrDefault(u =>
                (!string.IsNullOrEmpty(userId) && u.Id == userId) ||
                (!string.IsNullOrEmpty(email) && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(phone) && Digits(u.Phone) == phone));
            if (user == null)
            {
                answer = Error("USER_NOT_FOUND", "No user matches the lookup");
                return 404;
            }

            // The user's offers still open to this transaction: free ones and those it locked.
            var transactionId = (string)payload["transaction"]?["transaction_id"];
            var offers = new JArray(_offers
                .Where(o => o.UserId == user.Id && (o.Status == "AVAILABLE" || (o.Status == "LOCKED" && o.LockedBy == transactionId)))
                .Select(o => OfferJson(o, o.Amount)));
            answer = Ok(new JArray(new JObject
            {
                ["user_reference_id"] = user.Id,
                ["user_account_id"] = user.Id,
                ["email"] = user.Email,
                ["phone"] = user.Phone,
                ["first_name"] = user.FirstName,
                ["last_name"] = user.LastName,
                ["points"] = user.Points,
                ["offers"] = offers
            }));
            return 200;
        }

        private int Lock(JObject payload, out JObject answer)
        {
            var code = (string)payload["offer_lookup_code"];
            var offer = (string)payload["offer_lookup_type"] == "TTLcode"
                ? _offers.FirstOrDefault(o => o.TtlCode != null && o.TtlCode == code)
                : _offers.FirstOrDefault(o => o.ReferenceId == code);
            var transactionId = (string)payload["transaction"]?["transaction_id"];
            if (offer == null)
            {
                answer = Error("OFFER_NOT_FOUND", "No offer " + code);
                return 404;
            }
            if (offer.Status == "REDEEMED" || (offer.Status == "LOCKED" && offer.LockedBy != transactionId))
            {
                answer = Error("OFFER_UNAVAILABLE", offer.Name + " is " + offer.Status.ToLowerInvariant());
                return 409;
            }

            offer.Status = "LOCKED";
            offer.LockedBy = transactionId;
            // The offer takes off at most what the transaction comes to.
            var subtotal = (decimal?)payload["transaction"]?["subtotal"] ?? offer.Amount;
            answer = Ok(OfferJson(offer, Math.Max(0m, Math.Min(offer.Amount, subtotal))));
            return 200;
        }

        /// <summary>Unlock frees a locked offer, reinstate a redeemed one; an offer already free is left free.</summary>
        private int Release(JObject payload, string from, out JObject answer)
        {
            var id = (string)payload["user_offer_id"];
            var offer = _offers.FirstOrDefault(o => o.ReferenceId == id);
            if (offer == null)
            {
                answer = Error("OFFER_NOT_FOUND", "No offer " + id);
                return 404;
            }
            if (offer.Status != from && offer.Status != "AVAILABLE")
            {
                answer = Error("OFFER_UNAVAILABLE", offer.Name + " is " + offer.Status.ToLowerInvariant());
                return 409;
            }

            offer.Status = "AVAILABLE";
            offer.LockedBy = null;
            answer = Ok(null);
            return 200;
        }

        private int SendTransaction(JObject transaction, out JObject answer)
        {
            var transactionId = (string)transaction["transaction_id"];
            if (string.IsNullOrEmpty(transactionId))
            {
                answer = Error("INVALID_TRANSACTION", "transaction_id is required");
                return 400;
            }

            if ((bool?)transaction["is_closed"] == true && (bool?)transaction["is_voided"] != true)
            {
                foreach (var offer in _offers.Where(o => o.Status == "LOCKED" && o.LockedBy == transactionId))
                {
                    offer.Status = "REDEEMED";
                }

                // A transaction sent again (a reopened order) replaces the points it earned before.
                var userId = transaction["payments"]?.Select(p => (string)p["user_id"]).FirstOrDefault(u => !string.IsNullOrEmpty(u));
                var user = _users.FirstOrDefault(u => u.Id == userId);
                if (user != null)
                {
                    _pointsEarned.TryGetValue(transactionId, out var earned);
                    var points = Math.Floor((decimal?)transaction["subtotal"] ?? 0m);
                    user.Points += points - earned;
                    _pointsEarned[transactionId] = points;
                }
            }

            answer = Ok(transaction);
            return 200;
        }

        private static JObject OfferJson(Offer offer, decimal amount) => new JObject
        {
            ["reference_id"] = offer.ReferenceId,
            ["reference_id_type"] = "UserOfferId",
            ["pos_discount_id"] = offer.PosDiscountId,
            ["status"] = offer.Status,
            ["display_name"] = offer.Name,
            ["discount_source"] = "SESSIONM",
            ["amount"] = amount,
            ["user_id"] = offer.UserId
        };

        private static string Digits(string value) => value == null ? null : new string(value.Where(char.IsDigit).ToArray());

        private static JObject Ok(JToken payload) => new JObject { ["status"] = "OK", ["payload"] = payload };

        private static JObject Error(string code, string message) => new JObject { ["status"] = "error", ["errors"] = new JObject { ["Code"] = code, ["Message"] = message } };

        public void Dispose() => _listener.Close();
    }
}
