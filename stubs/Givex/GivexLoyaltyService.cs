// Stand-in for the Givex JSON-RPC loyalty service that the Givex loyalty plug-in (151) calls: member
// registration, points issue for a spend, points redemption and the balance of a card. A small HTTP
// server on loopback (HttpListener) that checks the user and password of each call and keeps each
// registered card's points in memory. A spend earns one point per whole currency unit, plus any
// points the call names. Other methods are answered as failures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.Givex
{
    public class GivexLoyaltyService : IDisposable
    {
        private readonly Dictionary<string, decimal> _points = new Dictionary<string, decimal>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _userId;
        private readonly string _password;
        private int _lastReference;

        /// <summary>Starts the service on a free loopback port; clients sign in with these credentials.</summary>
        public GivexLoyaltyService(string userId, string password)
        {
            _userId = userId;
            _password = password;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; }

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
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.ASCII))
                {
                    body = reader.ReadToEnd();
                }

                JObject answer;
                lock (_points)
                {
                    answer = Handle(JObject.Parse(body));
                }

                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JObject Handle(JObject request)
        {
            var answer = new JObject { ["id"] = request["id"], ["ResultCode"] = 1 };
            if ((string)request["UserId"] != _userId || (string)request["Password"] != _password)
            {
                answer["ErrorMessage"] = "Invalid user or password";
                return answer;
            }

            var card = (string)request["GivexNumber"];
            var method = (string)request["method"];
            if (method == "MemberRegistration")
            {
                if (_points.ContainsKey(card))
                {
                    answer["ErrorMessage"] = "Card already registered";
                    return answer;
                }

                _points[card] = 0m;
                return Success(answer);
            }

            if (!_points.TryGetValue(card, out var balance))
            {
                answer["ErrorMessage"] = "Card not registered";
                return answer;
            }

            switch (method)
            {
                case "Balance":
                    answer["PointsBalance"] = balance.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    answer["CertificateBalance"] = "0";
                    return Success(answer);
                case "IssuePoints":
                    var added = Math.Floor((decimal)request["Amount"]) + (decimal)request["Points"];
                    _points[card] = balance + added;
                    answer["PointsAdded"] = added;
                    answer["PointsBalance"] = balance + added;
                    answer["CertificateBalance"] = 0m;
                    return Success(answer);
                case "RedeemRewards":
                    var points = (decimal)request["Points"];
                    if (points > balance)
                    {
                        answer["ErrorMessage"] = "Insufficient points";
                        return answer;
                    }

                    _points[card] = balance - points;
                    return Success(answer);
                default:
                    answer["ErrorMessage"] = $"Method {method} is not served";
                    return answer;
            }
        }

        private JObject Success(JObject answer)
        {
            answer["ResultCode"] = 0;
            answer["TransactionReference"] = (++_lastReference).ToString();
            return answer;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
