// Stand-in for the Fenletec loyalty web service that the Fenletec loyalty plug-in's client (155,
// FenletecClient) calls: user search, check-in, payment and payment status, the location
// configuration, redemption codes (validate, redeem, void), receipt details and the payment's
// update; and, for the Fenletec
// client library (183) under the Fenletec2 plug-in (156), the location configuration, program meta,
// user find, the discount basket (select, lookup) and batch redemptions. A small HTTP server on
// loopback (HttpListener) that checks the location key and holds its users, rewards, baskets,
// check-ins and payments in memory; a payment stays "processing" until the customer approves it
// (Approve). Only the endpoints and fields the clients use are served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.Fenletec
{
    public class FenletecLoyaltyService : IDisposable
    {
        private readonly List<JObject> _users = new List<JObject>();
        private readonly Dictionary<string, decimal> _points = new Dictionary<string, decimal>();
        private readonly Dictionary<string, JObject> _payments = new Dictionary<string, JObject>();
        private readonly Dictionary<string, List<JObject>> _rewards = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, List<JObject>> _baskets = new Dictionary<string, List<JObject>>();
        private int _nextBasketItemId;
        private readonly Dictionary<string, JObject> _redemptionCodes = new Dictionary<string, JObject>();
        private readonly List<JObject> _receipts = new List<JObject>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _locationKey;

        /// <summary>Starts the service on a free loopback port; clients send this location key.</summary>
        public FenletecLoyaltyService(string locationKey)
        {
            _locationKey = locationKey;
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

        public void AddUser(int id, string phone, string firstName)
        {
            lock (_users) _users.Add(new JObject { ["id"] = id, ["phone"] = phone, ["first_name"] = firstName });
        }

        /// <summary>A reward of a fixed amount off the user's basket, which the user can redeem once.</summary>
        public void AddReward(int userId, string discountId, string name, decimal amount)
        {
            lock (_users) Rewards(userId.ToString()).Add(new JObject
            {
                ["discount_id"] = discountId, ["discount_type"] = "reward", ["discount_value"] = amount,
                ["discount_details"] = new JObject { ["name"] = name, ["description"] = name }
            });
        }

        /// <summary>A redemption code worth this amount off a receipt, which can be redeemed once.</summary>
        public void AddRedemptionCode(string code, decimal amount)
        {
            lock (_users) _redemptionCodes[code] = new JObject { ["amount"] = amount, ["redemption_id"] = null };
        }

        /// <summary>The id of the code's redemption, null while it is not redeemed.</summary>
        public string RedemptionOf(string code)
        {
            lock (_users) return (string)_redemptionCodes[code]["redemption_id"];
        }

        /// <summary>The receipt details received (their fields as sent), in the order they came.</summary>
        public IList<JObject> Receipts
        {
            get { lock (_users) return _receipts.ToList(); }
        }

        /// <summary>The ids of the rewards the user has not redeemed yet.</summary>
        public IList<string> RewardsOf(int userId)
        {
            lock (_users) return Rewards(userId.ToString()).Select(r => (string)r["discount_id"]).ToList();
        }

        /// <summary>The points the user's check-ins earned (one a whole currency unit of the receipt).</summary>
        public decimal PointsOf(string phone)
        {
            lock (_users) return _points.TryGetValue(phone, out var points) ? points : 0m;
        }

        /// <summary>The amount of the payment with this reference id, null when there is none.</summary>
        public decimal? PaymentAmount(string paymentReferenceId)
        {
            lock (_users) return _payments.TryGetValue(paymentReferenceId, out var payment) ? (decimal?)payment["amount"] : null;
        }

        /// <summary>The status of the payment with this reference id (processing, success, or as the POS last updated it).</summary>
        public string PaymentStatus(string paymentReferenceId)
        {
            lock (_users) return (string)_payments[paymentReferenceId]["status"];
        }

        /// <summary>The customer approves the payment (on their own device): it completes with a transaction id.</summary>
        public void Approve(string paymentReferenceId)
        {
            lock (_users)
            {
                var payment = _payments[paymentReferenceId];
                payment["status"] = "success";
                payment["payment_transaction_id"] = "t-" + paymentReferenceId;
            }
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
                JToken answer;
                try
                {
                    lock (_users) status = Handle(context.Request, out answer);
                }
                catch (Exception exception)
                {
                    status = Error(400, exception.Message, out answer);
                }
                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                try
                {
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (ObjectDisposedException)
                {
                    // Mono's listener may have closed the connection of a POST without a body;
                    // the service goes on serving.
                }
            }
        }

        private int Handle(HttpListenerRequest request, out JToken answer)
        {
            var body = new JObject();
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = JObject.Parse(reader.ReadToEnd());
            }

            var path = request.Url.AbsolutePath.TrimEnd('/');
            var key = request.QueryString["location_key"] ?? (string)body["location_key"];
            var token = request.Headers["Authorization"];
            if (key != _locationKey && token != $"Token token={_locationKey}" && token?.StartsWith($"Token token={_locationKey},") != true)
                return Error(401, "Invalid location key", out answer);

            if (request.HttpMethod == "GET" && path.EndsWith("/users/search"))
            {
                var user = Find(request.QueryString["phone"]) ?? _users.FirstOrDefault(u => request.QueryString["email"] != null && (string)u["email"] == request.QueryString["email"]);
                if (user == null)
                    return Error(404, "User not found", out answer);
                answer = user;
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/checkins"))
            {
                var phone = (string)body["phone"];
                var user = Find(phone);
                if (user == null)
                    return Error(422, "User not found", out answer);
                var earned = (int)Math.Floor((decimal?)body["receipt_amount"] ?? 0m);
                _points[phone] = PointsOf(phone) + earned;
                answer = new JObject { ["first_name"] = user["first_name"], ["registered"] = true, ["points_added"] = earned };
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/payments"))
            {
                var reference = "p-" + (_payments.Count + 1);
                answer = _payments[reference] = new JObject
                {
                    ["transaction_no"] = body["transaction_no"],
                    ["payment_reference_id"] = reference,
                    ["payment_type"] = body["payment_type"],
                    ["amount"] = (decimal?)body["amount"] ?? 0m,
                    ["status"] = "processing"
                };
                return 200;
            }

            if (request.HttpMethod == "PUT" && path.EndsWith("/payments"))
            {
                if (!_payments.TryGetValue(request.QueryString["payment_reference_id"] ?? string.Empty, out var payment))
                    return Error(404, "Payment not found", out answer);
                payment["status"] = body["status"];
                answer = payment;
                return 200;
            }

            if (request.HttpMethod == "GET" && path.EndsWith("/payments/status"))
            {
                var found = _payments.TryGetValue(request.QueryString["payment_reference_id"] ?? string.Empty, out var payment);
                answer = found ? new JArray(payment) : new JArray();
                return 200;
            }

            if (request.HttpMethod == "GET" && path.EndsWith("/locations/configuration"))
            {
                answer = new JObject { ["short_key"] = 4242, ["print_barcodes"] = 1, ["update_interval"] = 30, ["header"] = "Scan to earn", ["trailer_1"] = "Thank you", ["multiple_redemption_on_location"] = true };
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/redemptions/possible"))
            {
                if (!_redemptionCodes.TryGetValue((string)body["redemption_code"] ?? string.Empty, out var code) || (string)code["redemption_id"] != null)
                    return Error(404, "Invalid redemption", out answer);
                answer = new JObject { ["status"] = "success", ["redemption_amount"] = code["amount"] };
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/redemptions"))
            {
                if (!_redemptionCodes.TryGetValue((string)body["redemption_code"] ?? string.Empty, out var code) || (string)code["redemption_id"] != null || (bool?)body["process"] != true)
                    return Error(422, "Invalid redemption", out answer);
                code["redemption_id"] = "rd-" + (++_nextBasketItemId);
                answer = new JObject { ["status"] = "success", ["redemption_amount"] = code["amount"], ["redemption_id"] = code["redemption_id"] };
                return 200;
            }

            if (request.HttpMethod == "DELETE" && path.EndsWith("/redemptions"))
            {
                var code = _redemptionCodes.Values.FirstOrDefault(c => (string)c["redemption_id"] != null && (string)c["redemption_id"] == (string)body["redemption_id"]);
                if (code == null)
                    return Error(422, "Redemption not found", out answer);
                code["redemption_id"] = null;
                answer = new JObject();
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/receipt_details"))
            {
                var receipt = new JObject();
                foreach (string name in request.QueryString)
                    receipt[name] = request.QueryString[name];
                _receipts.Add(receipt);
                answer = new JObject();
                return 200;
            }

            if (request.HttpMethod == "GET" && path.EndsWith("/meta"))
            {
                answer = new JObject { ["auto_redemption"] = false };
                return 200;
            }

            if (request.HttpMethod == "GET" && path.EndsWith("/users/find"))
            {
                var value = request.QueryString["lookup_value"];
                var user = _users.FirstOrDefault(u => (string)u[request.QueryString["lookup_field"] ?? "phone"] == value);
                if (user == null)
                    return Error(404, "User not found", out answer);
                answer = new JObject { ["user_id"] = user["id"], ["first_name"] = user["first_name"], ["is_basket_locked"] = true, ["external_uid"] = request.QueryString["external_uid"] };
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/discounts/select"))
            {
                var userId = (string)body["user_id"];
                foreach (var attribute in body["discount_basket_items_attributes"] ?? new JArray())
                {
                    var reward = Rewards(userId).FirstOrDefault(r => (string)r["discount_id"] == (string)attribute["discount_id"]);
                    if (reward == null)
                        return Error(422, "Unknown discount " + attribute["discount_id"], out answer);
                    var item = (JObject)reward.DeepClone();
                    item["discount_basket_item_id"] = ++_nextBasketItemId;
                    Basket(userId).Add(item);
                }
                answer = new JObject { ["discount_basket_items"] = new JArray(Basket(userId)) };
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/discounts/lookup"))
            {
                var userId = (string)body["user_id"];
                var lines = (JArray)body["line_items"] ?? new JArray();
                var basketIds = Basket(userId).Select(b => (string)b["discount_id"]).ToList();
                answer = new JObject
                {
                    ["selected_discounts"] = new JArray(Basket(userId).Select(b => Qualify(b, lines))),
                    ["unselected_discounts"] = new JArray(Rewards(userId).Where(r => !basketIds.Contains((string)r["discount_id"])).Select(r => Qualify(r, lines)))
                };
                return 200;
            }

            if (request.HttpMethod == "POST" && path.EndsWith("/batch_redemptions"))
            {
                var userId = (string)body["user_id"];
                var lines = (JArray)body["line_items"] ?? new JArray();
                var checkedItems = Basket(userId).Select(b => Qualify(b, lines)).ToList();
                var failures = checkedItems.Where(b => !(bool)b["qualified"]).ToList();
                var result = new JObject { ["success"] = new JArray(checkedItems.Where(b => (bool)b["qualified"])), ["failures"] = new JArray(failures) };
                if ((bool?)body["query"] != true)
                {
                    if (failures.Any())
                        return Error(422, "Discounts do not qualify", out answer);
                    var redeemed = Basket(userId).Select(b => (string)b["discount_id"]).ToList();
                    Rewards(userId).RemoveAll(r => redeemed.Contains((string)r["discount_id"]));
                    Basket(userId).Clear();
                    result["redemption_ref"] = "r-" + userId + "-" + (++_nextBasketItemId);
                }
                answer = result;
                return 200;
            }

            return Error(404, "Unknown request " + path, out answer);
        }

        private List<JObject> Rewards(string userId) => _rewards.TryGetValue(userId, out var list) ? list : _rewards[userId] = new List<JObject>();

        private List<JObject> Basket(string userId) => _baskets.TryGetValue(userId, out var list) ? list : _baskets[userId] = new List<JObject>();

        /// <summary>
        /// A reward qualifies when one line of the basket is worth at least its value; it is then
        /// taken off that line (an "R" item under the line's serial number, "3.05" read as "3.5").
        /// </summary>
        private static JObject Qualify(JObject reward, JArray lines)
        {
            var item = (JObject)reward.DeepClone();
            var value = (decimal?)reward["discount_value"] ?? 0m;
            var line = lines.Where(l => ((decimal?)l["amount"] ?? 0m) >= value).OrderByDescending(l => (decimal?)l["amount"]).FirstOrDefault();
            item["qualified"] = line != null;
            item["discount_amount"] = value;
            item["qualified_items"] = new JArray();
            if (line != null)
            {
                var serial = ((string)line["serial_number"] ?? "0.0").Split('.');
                item["qualified_items"] = new JArray(new JObject { ["item_type"] = "R", ["serial_number"] = serial[0] + "." + int.Parse(serial.Length > 1 ? serial[1] : "0"), ["amount"] = -value });
            }
            return item;
        }

        private JObject Find(string phone) => phone == null ? null : _users.FirstOrDefault(u => (string)u["phone"] == phone);

        private static int Error(int status, string message, out JToken answer)
        {
            answer = new JObject { ["error"] = new JObject { ["message"] = message } };
            return status;
        }

        public void Dispose() => _listener.Close();
    }
}
