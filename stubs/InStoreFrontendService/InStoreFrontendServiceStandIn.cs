// Stand-in for the In-Store Frontend Service (ISFS), the outside REST server the terminals sync
// with (117/119), on 127.0.0.1 for the tests. It checks the HMAC signature of
// POST v1/locations/{location}/authenticate with the terminal's access key and hands out a JWT;
// every other request must carry that token as "Bearer". It keeps the
// heartbeats posted to terminals/{id}/heartbeat, answers Configuration/GroupId with the location's
// group id and redeems the single-use promotion codes it was given once each (singleUsePromotions/redeem:
// result code 1001 with where and when for a code already redeemed, 1002 for an unknown code).
// It keeps the employee snapshot it was given and answers PUT employees/snapshot (an update,
// optionally for ?businessDate=) with it, stamped with the time of the update, and serves the
// images it holds by id (media/images/{id}; 404 for an unknown id). It begins terminal sessions
// (sessions/{number}/begin) for the terminals it knows, one client at a time each (result code
// 1001 for another client, 1004 for an unknown terminal), keeps the audits posted to audits and
// serves the location's alerts (Alerts; 404 while it has none) and the location's settings
// (locationSettings?Version=: the XML it holds when newer than the version asked, else "up to
// date", with the location's name as its group and system name; 404 while it has none). It keeps the critical errors posted to criticalErrors (a JSON
// array of strings) and serves the maintenance service's configuration it was given
// (configuration/maintenanceService; 404 while it has none).
// It serves the terminals' in-store client configuration it was given (configuration/inStoreClient:
// the AWS proxy, region, data mesh and SQS queues; 404 while it has none).
// It keeps the kitchen orders rushed to a new position (orders/{id}/rush).
// Its house accounts, bank deposits and single-use promotion lookups are in the .Payments part.
// The data feeds' configuration and credentials are in the .DataFeed part.
// It keeps the reports a POS service host hands on (state and maintenance-service errors, the end
// of day's update, endpoint connectivity). Customers and loyalty: InStoreFrontendServiceStandIn.Customers.cs.
// The journal of the state synchronization: InStoreFrontendServiceStandIn.Journals.cs.
// Replies are the service's envelope {Data, Message, ResultCode}.
// While Down is set nothing listens at its address (the service down). RevokeTokens makes it
// refuse the tokens it gave so far (as a service back from a restart), not those it gives after.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Guid _locationId;
        private readonly Guid _groupId;
        private readonly string _clientId;
        private readonly byte[] _accessKey;
        private readonly byte[] _tokenKey = Guid.NewGuid().ToByteArray();
        private readonly ConcurrentDictionary<string, bool> _tokens = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, DateTime?> _promotionCodes = new ConcurrentDictionary<string, DateTime?>();

        public InStoreFrontendServiceStandIn(Guid locationId, Guid groupId, string clientId, byte[] accessKey)
        {
            _locationId = locationId;
            _groupId = groupId;
            _clientId = clientId;
            _accessKey = accessKey;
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

        /// <summary>While set, nothing listens at its address (the service down); cleared, it listens again.</summary>
        public bool Down
        {
            get => !_listener.IsListening;
            set
            {
                if (value) _listener.Stop();
                else if (!_listener.IsListening) { _listener.Start(); new Thread(Serve) { IsBackground = true }.Start(); }
            }
        }

        /// <summary>The tokens given so far are refused from now on (401); those given after are taken.</summary>
        public void RevokeTokens() => _tokens.Clear();

        /// <summary>The location's name, given where a code was already redeemed.</summary>
        public string LocationName { get; set; } = "Main Street";

        /// <summary>A single-use promotion code that can be redeemed once.</summary>
        public void AddPromotionCode(string code) => _promotionCodes[code] = null;

        /// <summary>The employee snapshot (Employees, Jobs, Permissions, SecurityLevels) the service holds.</summary>
        public JObject EmployeeSnapshot { get; set; } = new JObject();

        /// <summary>The images the service holds (Id, Name, Version, ImageBytes, CreatedTime), by id.</summary>
        public ConcurrentDictionary<int, JObject> Images { get; } = new ConcurrentDictionary<int, JObject>();

        /// <summary>The business date of each employee snapshot update ("" when none was given), in order.</summary>
        public ConcurrentQueue<string> SnapshotUpdates { get; } = new ConcurrentQueue<string>();

        /// <summary>The terminals (number, id) whose sessions it begins.</summary>
        public ConcurrentDictionary<int, int> Terminals { get; } = new ConcurrentDictionary<int, int>();

        /// <summary>The client holding the session of each terminal number.</summary>
        public ConcurrentDictionary<int, Guid> Sessions { get; } = new ConcurrentDictionary<int, Guid>();

        /// <summary>The location's active alerts by id, as the service sends them; null for none.</summary>
        public JObject Alerts { get; set; }

        /// <summary>The location's settings as the service keeps them (XML, root "LocationSettings"); null for none.</summary>
        public string LocationSettingsXml { get; set; }

        /// <summary>The version of the location's settings.</summary>
        public int LocationSettingsVersion { get; set; }

        /// <summary>Each audit collection posted (CreditCardAudits, GiftCardAudits), in order.</summary>
        public ConcurrentQueue<JObject> Audits { get; } = new ConcurrentQueue<JObject>();

        /// <summary>Each critical error posted to criticalErrors, in order.</summary>
        public ConcurrentQueue<string> CriticalErrors { get; } = new ConcurrentQueue<string>();

        /// <summary>Resource and body of each report a POS service host hands on, in order.</summary>
        public ConcurrentQueue<KeyValuePair<string, JObject>> Forwarded { get; } = new ConcurrentQueue<KeyValuePair<string, JObject>>();

        /// <summary>Terminal id and heartbeat interval of each heartbeat taken, in order.</summary>
        public ConcurrentQueue<KeyValuePair<int, string>> Heartbeats { get; } = new ConcurrentQueue<KeyValuePair<int, string>>();

        /// <summary>
        /// The maintenance service's configuration as the service keeps it (AwsClientConfiguration with
        /// AccessKey, SecretKey, SessionToken, ExpirationTime, RegionEndpoint, ProxyConfiguration;
        /// LoggingS3BucketName); null for none.
        /// </summary>
        public JObject MaintenanceServiceConfiguration { get; set; }

        /// <summary>
        /// The terminals' in-store client configuration as the service keeps it (AwsClientProxy with Host,
        /// Port, Username, Password; RegionEndpoint; DataMesh; Sqs with the queue addresses); null for none.
        /// </summary>
        public JObject InStoreClientConfiguration { get; set; }

        /// <summary>Order id and new kitchen position of each kitchen order rushed, in order.</summary>
        public ConcurrentQueue<KeyValuePair<long, int>> RushedOrders { get; } = new ConcurrentQueue<KeyValuePair<long, int>>();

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
                    body = reader.ReadToEnd();
                int status;
                object data = null;
                string message = null;
                int? resultCode = null;
                try
                {
                    status = Handle(context.Request, body, ref data, ref message, ref resultCode);
                }
                catch (Exception e)
                {
                    status = 500;
                    message = e.Message;
                }

                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Data = data, Message = message, ResultCode = resultCode }));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request, string body, ref object data, ref string message, ref int? resultCode)
        {
            var prefix = $"/v1/locations/{_locationId}/";
            var path = request.Url.AbsolutePath;
            if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                message = "Location not found.";
                return 404;
            }

            var resource = path.Substring(prefix.Length);
            if (resource == "authenticate" && request.HttpMethod == "POST")
            {
                if (!SignatureIsValid(request, body))
                {
                    message = "Unauthorized";
                    return 401;
                }

                var token = IssueToken();
                _tokens[token] = true;
                data = token;
                return 200;
            }

            var authorization = request.Headers["Authorization"] ?? string.Empty;
            if (!authorization.StartsWith("Bearer ") || !_tokens.ContainsKey(authorization.Substring(7)))
            {
                message = "Unauthorized";
                return 401;
            }

            var heartbeat = Regex.Match(resource, @"^terminals/(\d+)/heartbeat$");
            if (heartbeat.Success && request.HttpMethod == "POST")
            {
                Heartbeats.Enqueue(new KeyValuePair<int, string>(int.Parse(heartbeat.Groups[1].Value), JsonConvert.DeserializeObject<string>(body)));
                return 200;
            }

            if (resource == "Configuration/GroupId" && request.HttpMethod == "GET")
            {
                data = _groupId.ToString();
                return 200;
            }

            if (resource == "singleUsePromotions/redeem" && request.HttpMethod == "POST")
            {
                var code = (string)JObject.Parse(body)["Code"];
                lock (_promotionCodes)
                {
                    if (code == null || !_promotionCodes.TryGetValue(code, out var redeemed))
                    {
                        resultCode = 1002;
                        message = "Promotion code not found.";
                        return 400;
                    }

                    if (redeemed.HasValue)
                    {
                        resultCode = 1001;
                        message = $"Promotion code already redeemed at {LocationName} on {redeemed.Value.ToString("M/d/yyyy", CultureInfo.InvariantCulture)}";
                        return 400;
                    }

                    _promotionCodes[code] = DateTime.Today;
                }
                return 200;
            }

            if (resource == "employees/snapshot" && request.HttpMethod == "PUT")
            {
                SnapshotUpdates.Enqueue(request.QueryString["businessDate"] ?? string.Empty);
                var snapshot = (JObject)EmployeeSnapshot.DeepClone();
                snapshot["LastModified"] = DateTime.UtcNow;
                data = snapshot;
                return 200;
            }

            var session = Regex.Match(resource, @"^sessions/(\d+)/begin$");
            if (session.Success && request.HttpMethod == "POST")
            {
                var number = int.Parse(session.Groups[1].Value);
                var client = (Guid)JObject.Parse(body)["ClientId"];
                if (!Terminals.TryGetValue(number, out var terminalId))
                {
                    resultCode = 1004;
                    message = "Invalid terminal.";
                    return 400;
                }

                if (Sessions.GetOrAdd(number, client) != client)
                {
                    resultCode = 1001;
                    message = "Another client holds the terminal's session.";
                    return 400;
                }

                data = new { ServerTime = DateTimeOffset.Now, ServerType = 0, TerminalId = terminalId };
                return 200;
            }

            if (resource == "Alerts" && request.HttpMethod == "GET" && Alerts != null)
            {
                data = Alerts;
                return 200;
            }

            if (resource == "locationSettings" && request.HttpMethod == "GET" && LocationSettingsXml != null)
            {
                var upToDate = int.Parse(request.QueryString["Version"] ?? "0", CultureInfo.InvariantCulture) >= LocationSettingsVersion;
                data = new
                {
                    Id = _locationId, ParentId = _groupId, GroupLocationName = LocationName, LocationSystemName = LocationName, SettingsAreUpToDate = upToDate,
                    SettingsXml = upToDate ? null : LocationSettingsXml, Version = LocationSettingsVersion,
                };
                return 200;
            }

            if (resource == "audits" && request.HttpMethod == "POST")
            {
                Audits.Enqueue(JObject.Parse(body));
                return 200;
            }

            if (resource == "criticalErrors" && request.HttpMethod == "POST")
            {
                foreach (var error in JArray.Parse(body))
                    CriticalErrors.Enqueue((string)error);
                return 200;
            }

            var image = Regex.Match(resource, @"^media/images/(\d+)$");
            if (image.Success && request.HttpMethod == "GET" && Images.TryGetValue(int.Parse(image.Groups[1].Value), out var found))
            {
                data = found;
                return 200;
            }

            if (resource == "configuration/maintenanceService" && request.HttpMethod == "GET" && MaintenanceServiceConfiguration != null)
            {
                data = MaintenanceServiceConfiguration;
                return 200;
            }

            if (resource == "configuration/inStoreClient" && request.HttpMethod == "GET" && InStoreClientConfiguration != null)
            {
                data = InStoreClientConfiguration;
                return 200;
            }

            var rush = Regex.Match(resource, @"^orders/(\d+)/rush$");
            if (rush.Success && request.HttpMethod == "POST")
            {
                RushedOrders.Enqueue(new KeyValuePair<long, int>(long.Parse(rush.Groups[1].Value), (int)JObject.Parse(body)["NewPosition"]));
                return 200;
            }

            if (HandleGroup(request, resource, ref data) is int groupStatus)
            {
                return groupStatus;
            }

            if (HandleJournals(request, resource, body, ref data) is int journalStatus)
            {
                return journalStatus;
            }

            if (HandleDataFeed(request, resource, ref data) is int dataFeedStatus)
            {
                return dataFeedStatus;
            }

            if (HandlePayments(request, resource, body, ref data, ref message, ref resultCode) is int paymentsStatus)
            {
                return paymentsStatus;
            }

            // What a POS service host hands on to the data center: the reports of terminals' errors,
            // the end of day's update and endpoint connectivity.
            if (Regex.IsMatch(resource, @"^(state/reportError|state/updateForEndOfDay|terminals/reportMaintenanceServiceError|terminals/\d+/endpointconnectivitystatus)$")
                && (request.HttpMethod == "POST" || request.HttpMethod == "PUT"))
            {
                Forwarded.Enqueue(new KeyValuePair<string, JObject>(resource, JObject.Parse(body)));
                return 200;
            }

            var customers = HandleCustomers(request, resource, body, ref data, ref message, ref resultCode);
            if (customers != 0)
            {
                return customers;
            }

            var employeeCall = HandleEmployees(request, resource, body, ref message);
            if (employeeCall != 0)
            {
                return employeeCall;
            }

            var messaging = HandleMessaging(request, resource, body, ref data);
            if (messaging != 0)
            {
                return messaging;
            }

            message = $"No resource {resource}.";
            return 404;
        }

        /// <summary>
        /// The signature the terminal sends: HMAC-SHA256, keyed by HMAC-SHA256(access key,
        /// timestamp), of "METHOD\npath+query\nbase64(SHA-256 of the body)\ntimestamp".
        /// </summary>
        private bool SignatureIsValid(HttpListenerRequest request, string body)
        {
            var authorization = request.Headers["Authorization"] ?? string.Empty;
            var timestamp = request.Headers["Syrator-Timestamp"];
            var scheme = "HMAC " + _clientId + ":";
            if (timestamp == null || !authorization.StartsWith(scheme))
                return false;

            string bodyHash;
            using (var sha256 = SHA256.Create())
                bodyHash = Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(body)));
            var stringToSign = string.Join("\n", request.HttpMethod, request.Url.AbsolutePath + request.Url.Query, bodyHash, timestamp);
            byte[] signingKey;
            using (var hmac = new HMACSHA256(_accessKey))
                signingKey = hmac.ComputeHash(Encoding.UTF8.GetBytes(timestamp));
            using (var hmac = new HMACSHA256(signingKey))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign))) == authorization.Substring(scheme.Length);
        }

        private string IssueToken()
        {
            var expires = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            var header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = Base64Url(Encoding.UTF8.GetBytes($"{{\"sub\":\"{_clientId}\",\"jti\":\"{Guid.NewGuid():N}\",\"exp\":{expires}}}"));
            using (var hmac = new HMACSHA256(_tokenKey))
                return header + "." + payload + "." + Base64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(header + "." + payload)));
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
