// Stand-in for the upgrade web service the maintenance service talks to (an outside server):
// an HttpListener on 127.0.0.1 that serves published files in chunks (HTTP Range, 206/416) with
// their SHA-512 beside them ("<file>.sha512"), records the heartbeat pings it is sent and answers
// the download check (v1/locations/{id}/allupdates) with the latest upgrades it was given.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.UpgradeService
{
    public sealed class UpgradeServiceStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, byte[]> _files = new ConcurrentDictionary<string, byte[]>();

        public UpgradeServiceStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(ServeAsync);
        }

        public string BaseUrl { get; }

        /// <summary>Every request as "METHOD /path" with " bytes=from-to" when it asked for a range.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>The paths of the pings received, e.g. "/v1/locations/{id}/terminals/{n}/ping".</summary>
        public ConcurrentQueue<string> Pings { get; } = new ConcurrentQueue<string>();

        /// <summary>The JSON of the latest upgrades and active patches that allupdates answers (404 while null).</summary>
        public string AllUpdates { get; set; }

        /// <summary>Serves content at BaseUrl + path and its SHA-512 at BaseUrl + path + ".sha512".</summary>
        public string Publish(string path, byte[] content)
        {
            _files["/" + path.TrimStart('/')] = content;
            return BaseUrl + path.TrimStart('/');
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                try
                {
                    Handle(context.Request, context.Response);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath;
            var range = request.Headers["Range"];
            Requests.Enqueue($"{request.HttpMethod} {path}" + (range != null ? " " + range : string.Empty));

            if (request.HttpMethod == "POST" && path.EndsWith("/ping"))
            {
                Pings.Enqueue(path);
                WriteJson(response, "{\"Data\":{\"ResultCode\":0}}");
                return;
            }

            if (request.HttpMethod == "GET" && path.EndsWith("/allupdates") && AllUpdates != null)
            {
                WriteJson(response, "{\"Data\":" + AllUpdates + "}");
                return;
            }

            if (request.HttpMethod == "GET" && path.EndsWith(".sha512") && _files.TryGetValue(path.Substring(0, path.Length - ".sha512".Length), out var hashed))
            {
                using (var sha = SHA512.Create())
                {
                    WriteBytes(response, 200, Encoding.ASCII.GetBytes(BitConverter.ToString(sha.ComputeHash(hashed)).Replace("-", "")));
                }
                return;
            }

            if (request.HttpMethod == "GET" && _files.TryGetValue(path, out var content))
            {
                if (range == null)
                {
                    WriteBytes(response, 200, content);
                    return;
                }

                // "bytes=from-to", both inclusive; a start past the end cannot be served.
                var bounds = range.Substring("bytes=".Length).Split('-');
                var from = long.Parse(bounds[0]);
                var to = bounds[1].Length > 0 ? Math.Min(long.Parse(bounds[1]), content.Length - 1) : content.Length - 1;
                if (from >= content.Length)
                {
                    response.StatusCode = 416;
                    response.AddHeader("Content-Range", $"bytes */{content.Length}");
                    return;
                }

                response.AddHeader("Content-Range", $"bytes {from}-{to}/{content.Length}");
                WriteBytes(response, 206, content.Skip((int)from).Take((int)(to - from + 1)).ToArray());
                return;
            }

            response.StatusCode = 404;
        }

        private static void WriteJson(HttpListenerResponse response, string json)
        {
            response.ContentType = "application/json";
            WriteBytes(response, 200, Encoding.UTF8.GetBytes(json));
        }

        private static void WriteBytes(HttpListenerResponse response, int status, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() => _listener.Close();
    }
}
