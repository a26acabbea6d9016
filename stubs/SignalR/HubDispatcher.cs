// Stand-in for the ASP.NET SignalR 2 server (Microsoft.AspNet.SignalR, not served): the hub
// protocol under /signalr (negotiate, connect with server-sent events, start, send, abort, ping)
// that the SignalR 2 .NET client speaks, hub method calls by name with their JSON arguments,
// groups, and calls to clients pushed on their event streams.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Tracing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Hubs
{
    /// <summary>
    /// Handle routes each /signalr request by its last path segment. A connection lives from
    /// negotiate until abort, or until its last event stream closes. Hub results go back in the
    /// send response, while pushes through Send reach the client only when the open stream drains
    /// that connection's outbox. Unlike SignalR, which also offers longPolling, foreverFrame and
    /// webSockets, only serverSentEvents is served here, and the connection token is the bare
    /// connection id rather than a protected token.
    /// </summary>
    internal sealed class ClientConnection
    {
        public ClientConnection(string id)
        {
            Id = id;
        }

        public string Id { get; }
        public ConcurrentDictionary<string, byte> Groups { get; } = new ConcurrentDictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
        public ConcurrentQueue<JObject> Outbox { get; } = new ConcurrentQueue<JObject>();
        public SemaphoreSlim Pending { get; } = new SemaphoreSlim(0);
        public int Streams;
    }

    internal sealed class HubDispatcher
    {
        private static readonly TimeSpan KeepAlive = TimeSpan.FromSeconds(10);
        private readonly HubConfiguration _configuration;
        private readonly ConcurrentDictionary<string, ClientConnection> _connections = new ConcurrentDictionary<string, ClientConnection>();
        private readonly JsonSerializer _serializer = JsonSerializer.CreateDefault();
        private long _messageId;

        public HubDispatcher(HubConfiguration configuration)
        {
            _configuration = configuration;
        }

        public async Task<bool> Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            if (!path.StartsWith("/signalr", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            var query = context.Request.QueryString;
            var token = query["connectionToken"];
            _connections.TryGetValue(token ?? string.Empty, out var connection);
            switch (path.Substring("/signalr".Length).Trim('/').ToLowerInvariant())
            {
                case "negotiate":
                    var id = Guid.NewGuid().ToString("N");
                    _connections[id] = new ClientConnection(id);
                    // KeepAliveTimeout is null, which tells the client not to watch for
                    // keep-alives, whereas SignalR under its default configuration sends a number
                    // here; TryWebSockets is always false.
                    Write(context, new JObject
                    {
                        ["Url"] = "/signalr",
                        ["ConnectionToken"] = id,
                        ["ConnectionId"] = id,
                        ["KeepAliveTimeout"] = null,
                        ["DisconnectTimeout"] = GlobalHost.Configuration.DisconnectTimeout.TotalSeconds,
                        ["ConnectionTimeout"] = GlobalHost.Configuration.ConnectionTimeout.TotalSeconds,
                        ["TryWebSockets"] = false,
                        ["ProtocolVersion"] = query["clientProtocol"],
                        ["TransportConnectTimeout"] = 5.0,
                        ["LongPollDelay"] = 0.0
                    });
                    break;
                case "ping":
                    Write(context, new JObject { ["Response"] = "pong" });
                    break;
                case "connect":
                case "reconnect":
                    if (connection == null || query["transport"] != "serverSentEvents")
                    {
                        Refuse(context, 400);
                        break;
                    }
                    await Stream(context, connection, reconnect: path.EndsWith("reconnect", StringComparison.OrdinalIgnoreCase)).ConfigureAwait(false);
                    break;
                case "start":
                    Write(context, new JObject { ["Response"] = "started" });
                    break;
                case "send":
                    if (connection == null)
                    {
                        Refuse(context, 403);
                        break;
                    }
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = await reader.ReadToEndAsync().ConfigureAwait(false);
                    }
                    var data = body.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2 && p[0] == "data").Select(p => WebUtility.UrlDecode(p[1])).FirstOrDefault();
                    Write(context, await Invoke(connection, JObject.Parse(data ?? "{}")).ConfigureAwait(false));
                    break;
                case "abort":
                    if (connection != null)
                    {
                        await Disconnect(connection, stopCalled: true).ConfigureAwait(false);
                    }
                    Write(context, new JObject());
                    break;
                default:
                    Refuse(context, 400);
                    break;
            }
            return true;
        }

        private async Task Stream(HttpListenerContext context, ClientConnection connection, bool reconnect)
        {
            var response = context.Response;
            response.ContentType = "text/event-stream";
            response.SendChunked = true;
            response.Headers["Cache-Control"] = "no-cache";
            var stream = response.OutputStream;
            Interlocked.Increment(ref connection.Streams);
            try
            {
                await WriteEvent(stream, "initialized").ConfigureAwait(false);
                await WriteEvent(stream, new JObject { ["C"] = NextMessageId(), ["S"] = 1, ["M"] = new JArray() }.ToString(Formatting.None)).ConfigureAwait(false);
                // Every hub type gets OnConnected or OnReconnected here, whereas SignalR calls
                // these only for the hubs named in the client's connectionData.
                await CallHubs(connection, hub => reconnect ? hub.OnReconnected() : hub.OnConnected()).ConfigureAwait(false);
                while (_connections.ContainsKey(connection.Id))
                {
                    var messages = new JArray();
                    if (await connection.Pending.WaitAsync(KeepAlive).ConfigureAwait(false))
                    {
                        while (connection.Outbox.TryDequeue(out var message))
                        {
                            messages.Add(message);
                        }
                    }
                    // An empty object keeps the stream open and finds a client that has gone.
                    var frame = messages.Count == 0 ? new JObject() : new JObject { ["C"] = NextMessageId(), ["M"] = messages };
                    await WriteEvent(stream, frame.ToString(Formatting.None)).ConfigureAwait(false);
                }
            }
            catch (Exception e) when (e is IOException || e is HttpListenerException || e is ObjectDisposedException)
            {
                HubTrace.Source.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, $"Connection {connection.Id} lost its stream: {e.Message}");
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
                // OnDisconnected runs as soon as the last stream ends, without SignalR's wait of
                // DisconnectTimeout for the client to reconnect; once it has run the connection is
                // removed, so a later reconnect gets 400.
                if (Interlocked.Decrement(ref connection.Streams) == 0 && _connections.ContainsKey(connection.Id))
                {
                    await Disconnect(connection, stopCalled: false).ConfigureAwait(false);
                }
            }
        }

        private static async Task WriteEvent(Stream stream, string data)
        {
            var bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
            await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
            await stream.FlushAsync().ConfigureAwait(false);
        }

        private async Task Disconnect(ClientConnection connection, bool stopCalled)
        {
            if (_connections.TryRemove(connection.Id, out _))
            {
                connection.Pending.Release();
                await CallHubs(connection, hub => hub.OnDisconnected(stopCalled)).ConfigureAwait(false);
            }
        }

        private async Task CallHubs(ClientConnection connection, Func<Hub, Task> call)
        {
            foreach (var hubType in HubTypes())
            {
                using (var hub = CreateHub(hubType, connection))
                {
                    await call(hub).ConfigureAwait(false);
                }
            }
        }

        /// <summary>The hub classes of the loaded assemblies, found once; types that can't be loaded are skipped.</summary>
        private static IEnumerable<Type> HubTypes() => Hubs.Value;

        private static readonly Lazy<Type[]> Hubs = new Lazy<Type[]>(() =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            }).Where(IsHub).ToArray());

        private static bool IsHub(Type type)
        {
            try
            {
                return !type.IsAbstract && typeof(Hub).IsAssignableFrom(type);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private Hub CreateHub(Type hubType, ClientConnection connection)
        {
            var hub = (Hub)GlobalHost.DependencyResolver.Resolve(hubType);
            hub.Context = new HubCallerContext(connection.Id);
            hub.Groups = new GroupManager(this);
            hub.SetClients(this, hubType.Name);
            return hub;
        }

        /// <summary>Runs one hub method call ({"H","M","A","I"}) and gives its result ({"I","R"}) or error ({"I","E"}).</summary>
        private async Task<JObject> Invoke(ClientConnection connection, JObject call)
        {
            var hubName = (string)call["H"];
            var methodName = (string)call["M"];
            var args = call["A"] as JArray ?? new JArray();
            var result = new JObject { ["I"] = call["I"] };
            // Hubs are matched by class name only, whereas SignalR also honours HubNameAttribute.
            var hubType = HubTypes().FirstOrDefault(t => string.Equals(t.Name, hubName, StringComparison.OrdinalIgnoreCase));
            // Only methods declared by object are left out, so public methods inherited from Hub,
            // such as OnConnected or Dispose, can be called by a client, which SignalR does not
            // allow.
            var method = hubType?.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.DeclaringType != typeof(object) && string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Count);
            if (method == null)
            {
                result["E"] = $"'{methodName}' method could not be resolved on hub '{hubName}'.";
                return result;
            }
            try
            {
                var parameters = method.GetParameters().Select((p, i) => args[i].ToObject(p.ParameterType, _serializer)).ToArray();
                using (var hub = CreateHub(hubType, connection))
                {
                    var authorizers = method.GetCustomAttributes<AuthorizeAttribute>(true).Select(a => (a, true))
                        .Concat(hubType.GetCustomAttributes<AuthorizeAttribute>(true).Select(a => (a, false)));
                    if (authorizers.Any(a => !a.Item1.AuthorizeHubMethodInvocation(new InvokerContext(hub, parameters), a.Item2)))
                    {
                        result["E"] = $"Caller is not authorized to invoke the {methodName} method on {hubName}.";
                        return result;
                    }
                    var value = method.Invoke(hub, parameters);
                    if (value is Task task)
                    {
                        await task.ConfigureAwait(false);
                        value = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty("Result").GetValue(task) : null;
                    }
                    if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                    {
                        result["R"] = value == null ? JValue.CreateNull() : JToken.FromObject(value, _serializer);
                    }
                }
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                HubTrace.Source.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, error.ToString());
                result["E"] = _configuration.EnableDetailedErrors ? error.Message : $"There was an error invoking Hub method '{hubName}.{methodName}'.";
            }
            return result;
        }

        internal void Send(Func<ClientConnection, bool> to, JObject invocation)
        {
            foreach (var connection in _connections.Values.Where(to))
            {
                connection.Outbox.Enqueue(invocation);
                connection.Pending.Release();
            }
        }

        internal bool TryGetConnection(string connectionId, out ClientConnection connection) => _connections.TryGetValue(connectionId, out connection);

        internal JToken ToJson(object value) => value == null ? JValue.CreateNull() : JToken.FromObject(value, _serializer);

        private string NextMessageId() => Interlocked.Increment(ref _messageId).ToString();

        private static void Write(HttpListenerContext context, JObject value)
        {
            var bytes = Encoding.UTF8.GetBytes(value.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Refuse(HttpListenerContext context, int statusCode)
        {
            context.Response.StatusCode = statusCode;
            context.Response.Close();
        }

        private sealed class InvokerContext : IHubIncomingInvokerContext
        {
            public InvokerContext(IHub hub, IList<object> args)
            {
                Hub = hub;
                Args = args;
            }

            public IHub Hub { get; }
            public IList<object> Args { get; }
        }

        private sealed class GroupManager : IGroupManager
        {
            private readonly HubDispatcher _dispatcher;

            public GroupManager(HubDispatcher dispatcher)
            {
                _dispatcher = dispatcher;
            }

            public Task Add(string connectionId, string groupName)
            {
                if (_dispatcher.TryGetConnection(connectionId, out var connection))
                {
                    connection.Groups[groupName] = 0;
                }
                return Task.FromResult(0);
            }

            public Task Remove(string connectionId, string groupName)
            {
                if (_dispatcher.TryGetConnection(connectionId, out var connection))
                {
                    connection.Groups.TryRemove(groupName, out _);
                }
                return Task.FromResult(0);
            }
        }
    }

    /// <summary>The T of Hub&lt;T&gt;: each call becomes a hub invocation pushed to the chosen connections.</summary>
    internal sealed class ClientProxy : RealProxy
    {
        private readonly HubDispatcher _dispatcher;
        private readonly string _hubName;
        private readonly Func<ClientConnection, bool> _to;

        public ClientProxy(Type clientType, HubDispatcher dispatcher, string hubName, Func<ClientConnection, bool> to) : base(clientType)
        {
            _dispatcher = dispatcher;
            _hubName = hubName;
            _to = to;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            _dispatcher.Send(_to, new JObject
            {
                ["H"] = _hubName,
                ["M"] = call.MethodName,
                ["A"] = new JArray(call.Args.Select(_dispatcher.ToJson))
            });
            // Every call returns null, even for interface methods typed to return Task, which
            // SignalR's own typed client proxy completes with a real Task.
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }
    }
}
