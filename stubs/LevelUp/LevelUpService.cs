// Stand-in for the LevelUp v15 API that the LevelUp external payment plug-in (133/134) calls: a
// proposed order (what the customer's rewards cover on a spend) and a completed order (the charge to
// the customer's app). A small HTTP server on loopback (HttpListener) that checks the merchant token
// of each call and keeps each customer's reward credit (in cents) and the open proposals in memory.
// A customer it does not know is answered 422 with LevelUp's error array.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.LevelUp
{
    public class LevelUpService : IDisposable
    {
        private readonly Dictionary<string, int> _creditInCents = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _proposedDiscounts = new Dictionary<string, int>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _merchantToken;

        /// <summary>Starts the service on a free loopback port; clients send this merchant token.</summary>
        public LevelUpService(string merchantToken)
        {
            _merchantToken = merchantToken;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        /// <summary>A customer, by the token of their app's code, with this much reward credit.</summary>
        public void AddCustomer(string paymentToken, int creditInCents)
        {
            lock (_creditInCents) _creditInCents[paymentToken] = creditInCents;
        }

        public int CreditInCents(string paymentToken)
        {
            lock (_creditInCents) return _creditInCents[paymentToken];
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

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                int status;
                JToken answer;
                lock (_creditInCents)
                {
                    answer = Handle(context.Request, body, out status);
                }

                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JToken Handle(HttpListenerRequest request, string body, out int status)
        {
            status = 200;
            if (request.Headers["Authorization"] != $"token merchant=\"{_merchantToken}\"")
            {
                status = 401;
                return Error("Not authorized");
            }

            var path = request.Url.AbsolutePath;
            if (path == "/v15/proposed_orders")
            {
                var order = JObject.Parse(body)["proposed_order"];
                if (!_creditInCents.TryGetValue((string)order["payment_token_data"] ?? string.Empty, out var credit))
                {
                    status = 422;
                    return Error("Customer not found");
                }

                // The rewards cover at most what is spent beyond the exempted amount.
                var coverable = Math.Max(0, (int)order["spend_amount"] - (int)order["exemption_amount"]);
                var uuid = Guid.NewGuid().ToString("N");
                _proposedDiscounts[uuid] = Math.Min(credit, coverable);
                return new JObject { ["proposed_order"] = new JObject { ["uuid"] = uuid, ["discount_amount"] = _proposedDiscounts[uuid] } };
            }

            if (path == "/v15/completed_orders")
            {
                var order = JObject.Parse(body)["completed_order"];
                var token = (string)order["payment_token_data"] ?? string.Empty;
                if (!_creditInCents.TryGetValue(token, out var credit))
                {
                    status = 422;
                    return Error("Customer not found");
                }

                // A proposal is completed once; its discount comes off the customer's credit.
                var proposal = (string)order["proposed_order_uuid"];
                if (proposal != null && _proposedDiscounts.TryGetValue(proposal, out var discount))
                {
                    _proposedDiscounts.Remove(proposal);
                    _creditInCents[token] = credit - discount;
                }

                var spend = (int)order["spend_amount"];
                return new JObject { ["order"] = new JObject { ["uuid"] = Guid.NewGuid().ToString("N"), ["total_amount"] = spend.ToString(), ["tip_amount"] = "0" } };
            }

            status = 404;
            return Error("Not found");
        }

        private static JArray Error(string message)
        {
            return new JArray(new JObject { ["error"] = new JObject { ["message"] = message } });
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
