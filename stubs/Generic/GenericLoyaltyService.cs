// Stand-in for the loyalty service that the Generic loyalty plug-in (150, NetworkClientWrapper)
// calls: its configuration, member lookup, reward redemption, void and validation, finalize and
// receipt lines. A small HTTP server on loopback (HttpListener) that checks the ApiKey header and
// holds its members and their rewards in memory; a redeemed reward is held by the order that
// redeemed it until it is voided; finalize earns a point a whole currency unit of the order total.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.Generic
{
    public class GenericLoyaltyService : IDisposable
    {
        private readonly List<JObject> _members = new List<JObject>();
        private readonly Dictionary<string, string> _redeemedBy = new Dictionary<string, string>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiKey;

        /// <summary>Starts the service on a free loopback port; clients send this API key.</summary>
        public GenericLoyaltyService(string apiKey)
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

        public void AddMember(string id, string phone, string name, decimal points)
        {
            lock (_members) _members.Add(new JObject { ["Id"] = id, ["Phone"] = phone, ["Name"] = name, ["PointsBalance"] = points, ["Rewards"] = new JArray() });
        }

        /// <summary>A reward of a fixed amount the member can redeem on one order at a time.</summary>
        public void AddReward(string memberId, string rewardId, string name, decimal amount)
        {
            lock (_members) ((JArray)Member(memberId)["Rewards"]).Add(new JObject { ["Id"] = rewardId, ["Name"] = name, ["Description"] = name, ["Amount"] = amount });
        }

        /// <summary>The order holding the reward, null when it is free.</summary>
        public string OrderHolding(string rewardId)
        {
            lock (_members) return _redeemedBy.TryGetValue(rewardId, out var order) ? order : null;
        }

        public decimal PointsOf(string memberId)
        {
            lock (_members) return (decimal)Member(memberId)["PointsBalance"];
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
                    lock (_members) status = Handle(context.Request, out answer);
                }
                catch (Exception exception)
                {
                    status = 400;
                    answer = new JObject { ["Message"] = exception.Message };
                }
                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request, out JToken answer)
        {
            answer = new JObject();
            if (request.Headers["ApiKey"] != _apiKey)
                return 401;

            var body = new JObject();
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = JObject.Parse(reader.ReadToEnd());
            }
            var parts = request.Url.AbsolutePath.Trim('/').Split('/');
            var endpoint = parts.Last();
            var orderId = parts.Length == 3 && parts[0] == "Orders" ? parts[1] : null;

            if (request.HttpMethod == "GET" && endpoint == "POSConfigurations")
            {
                answer = new JObject { ["NotifyOrderModifications"] = false, ["CallFinalizeForNonLoyaltyOrders"] = false, ["SupportsEnteringRewardCode"] = true, ["SupportsRedeemingMultipleRewards"] = true };
                return 200;
            }
            if (orderId == null || request.HttpMethod != "POST")
                return 404;

            var rewards = ((JArray)body["Rewards"] ?? new JArray()).Select(r => (string)r["Id"]).ToList();
            var member = Member((string)body["MemberId"]);
            switch (endpoint)
            {
                case "Lookup":
                    var value = (string)body["Value"];
                    var found = _members.FirstOrDefault(m => (string)m["Phone"] == value || (string)m["Id"] == value);
                    if (found == null)
                        return 404;
                    answer = new JObject
                    {
                        ["Id"] = found["Id"], ["Name"] = found["Name"], ["MemberDetail"] = "****" + ((string)found["Phone"]).Substring(Math.Max(0, ((string)found["Phone"]).Length - 4)),
                        ["PointsBalance"] = found["PointsBalance"], ["Rewards"] = new JArray(found["Rewards"].Where(r => !_redeemedBy.ContainsKey((string)r["Id"])))
                    };
                    return 200;
                case "Rewards":
                    var accepted = member?["Rewards"].Where(r => rewards.Contains((string)r["Id"]) && !_redeemedBy.ContainsKey((string)r["Id"])).ToList() ?? new List<JToken>();
                    accepted.ForEach(r => _redeemedBy[(string)r["Id"]] = orderId);
                    answer = new JObject { ["Success"] = accepted.Any(), ["Message"] = accepted.Any() ? null : "No reward can be redeemed", ["Rewards"] = new JArray(accepted) };
                    return 200;
                case "Void":
                    rewards.Where(r => OrderHolding(r) == orderId).ToList().ForEach(r => _redeemedBy.Remove(r));
                    answer = new JObject { ["Success"] = true };
                    return 200;
                case "Validate":
                    var removed = ((JArray)body["Rewards"] ?? new JArray()).Where(r => OrderHolding((string)r["Id"]) != orderId).ToList();
                    answer = new JObject { ["Success"] = true, ["Message"] = removed.Any() ? "Rewards no longer held were removed" : null, ["Removed"] = new JArray(removed) };
                    return 200;
                case "Finalize":
                    var customer = Member((string)body["Order"]?["CustomerAccountNumber"]);
                    if (customer != null)
                        customer["PointsBalance"] = (decimal)customer["PointsBalance"] + Math.Floor((decimal?)body["Order"]["Total"] ?? 0m);
                    answer = new JObject { ["Success"] = true };
                    return 200;
                case "Receipt":
                    var holder = Member((string)body["Order"]?["CustomerAccountNumber"]);
                    answer = new JObject { ["Lines"] = new JArray(holder == null ? new string[0] : new[] { $"{holder["Name"]}: {holder["PointsBalance"]} points" }) };
                    return 200;
            }
            return 404;
        }

        private JObject Member(string id) => id == null ? null : _members.FirstOrDefault(m => (string)m["Id"] == id);

        public void Dispose() => _listener.Close();
    }
}
