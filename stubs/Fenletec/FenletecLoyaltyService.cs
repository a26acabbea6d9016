// Stand-in for the Fenletec loyalty web service that the Fenletec loyalty plug-in's client (155,
// FenletecClient) calls: user search, check-in and payment. A small HTTP server on loopback
// (HttpListener) that checks the location key and holds its users, check-ins and payments in
// memory. Only the endpoints and fields the client uses are served.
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
        private readonly Dictionary<string, decimal> _payments = new Dictionary<string, decimal>();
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

        /// <summary>The points the user's check-ins earned (one a whole currency unit of the receipt).</summary>
        public decimal PointsOf(string phone)
        {
            lock (_users) return _points.TryGetValue(phone, out var points) ? points : 0m;
        }

        /// <summary>The amount of the payment with this reference id, null when there is none.</summary>
        public decimal? PaymentAmount(string paymentReferenceId)
        {
            lock (_users) return _payments.TryGetValue(paymentReferenceId, out var amount) ? amount : (decimal?)null;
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
                lock (_users) status = Handle(context.Request, out answer);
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
            var body = new JObject();
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = JObject.Parse(reader.ReadToEnd());
            }

            var path = request.Url.AbsolutePath.TrimEnd('/');
            var key = request.QueryString["location_key"] ?? (string)body["location_key"];
            var token = request.Headers["Authorization"];
            if (key != _locationKey && token != $"Token token={_locationKey}")
                return Error(401, "Invalid location key", out answer);

            if (request.HttpMethod == "GET" && path.EndsWith("/users/search"))
            {
                var user = Find(request.QueryString["phone"]);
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
                _payments[reference] = (decimal?)body["amount"] ?? 0m;
                answer = new JObject
                {
                    ["transaction_no"] = body["transaction_no"],
                    ["payment_reference_id"] = reference,
                    ["payment_type"] = body["payment_type"],
                    ["status"] = "completed"
                };
                return 200;
            }

            return Error(404, "Unknown request " + path, out answer);
        }

        private JObject Find(string phone) => phone == null ? null : _users.FirstOrDefault(u => (string)u["phone"] == phone);

        private static int Error(int status, string message, out JObject answer)
        {
            answer = new JObject { ["error"] = new JObject { ["message"] = message } };
            return status;
        }

        public void Dispose() => _listener.Close();
    }
}
