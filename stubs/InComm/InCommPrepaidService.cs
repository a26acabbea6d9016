// Stand-in for the InComm prepaid-card REST service that 081_PosPrepaidItems' InCommServiceClient
// calls to activate and deactivate store-supplied codes (POST /v1/activateCode, /v1/deactivateCode).
// A small HTTP server on loopback (HttpListener) that checks the request signature (HMAC-SHA1 of the
// InComm date-time header, the content type and the resource path, keyed by the private access key)
// and keeps which codes are active in memory. Only the resources and fields the client uses are served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.InComm
{
    public class InCommPrepaidService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, decimal> _activeCodes = new Dictionary<string, decimal>();
        private readonly string _accessId;
        private readonly string _privateAccessKey;
        private long _nextAuthorizationId = 1000;

        /// <summary>Starts the service on a free loopback port for clients holding this access id and key.</summary>
        public InCommPrepaidService(string accessId, string privateAccessKey)
        {
            _accessId = accessId;
            _privateAccessKey = privateAccessKey;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        public bool IsActive(string code)
        {
            lock (_activeCodes)
            {
                return _activeCodes.ContainsKey(code);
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
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, new JObject { ["responseCode"] = "96", ["responseText"] = ex.Message });
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var canonical = request.Headers["X-Incomm-DateTime"] + request.ContentType + path;
            string signature;
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(_privateAccessKey)))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(canonical)));
            }

            var expected = "Incomm " + Convert.ToBase64String(Encoding.ASCII.GetBytes(_accessId)) + ":" + signature;
            if (request.HttpMethod != "POST" || request.Headers["Authorization"] != expected)
            {
                context.Response.StatusCode = 401;
                context.Response.Close();
                return;
            }

            JObject transaction;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                transaction = (JObject)JObject.Parse(reader.ReadToEnd())["RetailTransactionRequest"];
            }

            var code = (string)transaction["code"];
            var amount = (decimal)transaction["amount"];
            var reply = new JObject
            {
                ["amount"] = amount,
                ["code"] = code,
                ["transactionID"] = (string)(transaction["transactionId"] ?? transaction["transactionID"])
            };

            lock (_activeCodes)
            {
                if (path == "/v1/activateCode")
                {
                    // A code that is already active is refused (InComm's "card already active").
                    if (_activeCodes.ContainsKey(code))
                    {
                        reply["responseCode"] = "30";
                    }
                    else
                    {
                        _activeCodes[code] = amount;
                        reply["responseCode"] = "0";
                        reply["authID"] = _nextAuthorizationId++;
                    }
                }
                else if (path == "/v1/deactivateCode")
                {
                    // Only an active code of the same amount can be deactivated ("invalid card" otherwise).
                    if (_activeCodes.TryGetValue(code, out var activeAmount) && activeAmount == amount)
                    {
                        _activeCodes.Remove(code);
                        reply["responseCode"] = "0";
                        reply["authID"] = _nextAuthorizationId++;
                    }
                    else
                    {
                        reply["responseCode"] = "43";
                    }
                }
                else
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
            }

            Reply(context, 200, reply);
        }

        private static void Reply(HttpListenerContext context, int status, JObject transaction)
        {
            var body = Encoding.UTF8.GetBytes(new JObject { ["RetailTransactionResponse"] = transaction }.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
