// Stand-in for the Relevant loyalty web service that the Relevant loyalty plug-in (099) calls: the
// type of a scanned code, and the redemption and reversal of a reward code against a check. A
// small HTTP server on loopback (HttpListener) that checks the apikey query parameter and holds
// its user codes and reward codes in memory. Only the endpoints and fields the plug-in uses are
// served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Relevant
{
    public class RelevantLoyaltyService : IDisposable
    {
        private class Reward
        {
            public decimal Amount;
            public int TransactionId;
        }

        private readonly HashSet<string> _userCodes = new HashSet<string>();
        private readonly Dictionary<string, Reward> _rewards = new Dictionary<string, Reward>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiKey;
        private int _lastTransactionId;

        /// <summary>Starts the service on a free loopback port; clients send this API key.</summary>
        public RelevantLoyaltyService(string apiKey)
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

        public void AddUserCode(string code)
        {
            lock (_rewards) _userCodes.Add(code);
        }

        /// <summary>A reward code worth up to this amount off the check.</summary>
        public void AddRewardCode(string code, decimal amount)
        {
            lock (_rewards) _rewards[code] = new Reward { Amount = amount };
        }

        public bool IsRedeemed(string code)
        {
            lock (_rewards) return _rewards.TryGetValue(code, out var reward) && reward.TransactionId != 0;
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

                string answer;
                try
                {
                    lock (_rewards) answer = Handle(context.Request);
                }
                catch (Exception ex)
                {
                    answer = new JObject { ["notice"] = ex.Message }.ToString();
                }

                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Handle(HttpListenerRequest request)
        {
            if (request.QueryString["apikey"] != _apiKey)
            {
                return new JObject { ["notice"] = "Invalid apikey" }.ToString();
            }

            var path = request.Url.AbsolutePath;
            const string codePrefix = "/pos/v1/code/";
            if (request.HttpMethod == "GET" && path.StartsWith(codePrefix) && path.EndsWith("/type"))
            {
                var code = Uri.UnescapeDataString(path.Substring(codePrefix.Length, path.Length - codePrefix.Length - "/type".Length));
                // 1 a user code, 4 a reward code, 0 a code the service does not know.
                var codeType = _userCodes.Contains(code) ? 1 : _rewards.ContainsKey(code) ? 4 : 0;
                return new JObject { ["confirm"] = codeType == 0 ? 0 : 1, ["response_code"] = 0, ["code_type"] = codeType }.ToString();
            }

            if (request.HttpMethod == "POST" && path == "/pos/v1/reward")
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                var redeem = JObject.Parse(body);
                var code = (string)redeem["reward_code"];
                var subtotal = (decimal?)redeem["check"]?["Subtotal"] ?? 0m;
                if (!_rewards.TryGetValue(code ?? string.Empty, out var reward))
                {
                    return Answer(false, 1, "Reward code not found", null).ToString();
                }

                if ((string)redeem["request_type"] == "1")
                {
                    // Reversal: only of the transaction that redeemed it.
                    if (reward.TransactionId == 0 || (int?)redeem["transaction_id"] != reward.TransactionId)
                    {
                        return Answer(false, 1, "Reward not redeemed", null).ToString();
                    }

                    var voided = Answer(true, 0, "Reward reversed", reward.TransactionId);
                    voided["discount_voided"] = reward.Amount;
                    reward.TransactionId = 0;
                    return voided.ToString();
                }

                if (reward.TransactionId != 0)
                {
                    return Answer(false, 1, "Reward already redeemed", null).ToString();
                }

                reward.TransactionId = (int?)redeem["transaction_id"] ?? ++_lastTransactionId;
                var redeemed = Answer(true, 0, "Reward redeemed", reward.TransactionId);
                redeemed["discount"] = Math.Min(reward.Amount, subtotal);
                return redeemed.ToString();
            }

            return new JObject { ["notice"] = "Unknown request " + path }.ToString();
        }

        private static JObject Answer(bool status, int responseCode, string message, int? transactionId) => new JObject
        {
            ["status"] = status,
            ["response_code"] = responseCode,
            ["POS_message"] = message,
            ["transaction_id"] = transactionId
        };

        public void Dispose() => _listener.Close();
    }
}
