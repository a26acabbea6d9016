// Stand-in for Amazon S3 (an outside service) on 127.0.0.1: PUT stores an object under its
// "/bucket/key" path, GET gives it back; a body sent in the SDK's signed chunks ("aws-chunked")
// is stored without the chunk framing.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.S3
{
    public sealed class S3StandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public S3StandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ServiceUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(ServiceUrl);
            _listener.Start();
            Task.Run(ServeAsync);
        }

        public string ServiceUrl { get; }

        /// <summary>The stored objects by "/bucket/key".</summary>
        public ConcurrentDictionary<string, byte[]> Objects { get; } = new ConcurrentDictionary<string, byte[]>();

        /// <summary>How many times each "/bucket/key" was put.</summary>
        public ConcurrentDictionary<string, int> Puts { get; } = new ConcurrentDictionary<string, int>();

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

        /// <summary>
        /// Requests are served without checking their signature or Authorization header, which S3
        /// requires before it stores or returns anything; Unchunk also drops the chunk signatures
        /// unchecked.
        /// </summary>
        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            if (request.HttpMethod == "PUT")
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                var content = request.Headers["x-amz-decoded-content-length"] != null ? Unchunk(body.ToArray()) : body.ToArray();
                Objects[path] = content;
                Puts.AddOrUpdate(path, 1, (_, count) => count + 1);
                using (var md5 = MD5.Create())
                {
                    response.AddHeader("ETag", "\"" + BitConverter.ToString(md5.ComputeHash(content)).Replace("-", "").ToLowerInvariant() + "\"");
                }

                response.StatusCode = 200;
                return;
            }

            if (request.HttpMethod == "GET" && Objects.TryGetValue(path, out var stored))
            {
                response.StatusCode = 200;
                response.OutputStream.Write(stored, 0, stored.Length);
                return;
            }

            // A missing object, or any method other than PUT and GET, gets 404 with an empty body
            // in this stub, where S3 answers with an XML error document such as NoSuchKey.
            response.StatusCode = 404;
        }

        /// <summary>"hex-size;chunk-signature=...\r\n" + data + "\r\n", up to a chunk of size 0.</summary>
        private static byte[] Unchunk(byte[] body)
        {
            var content = new MemoryStream();
            var position = 0;
            while (position < body.Length)
            {
                var lineEnd = Array.IndexOf(body, (byte)'\n', position);
                var header = Encoding.ASCII.GetString(body, position, lineEnd - position).TrimEnd('\r');
                var size = Convert.ToInt32(header.Split(';')[0], 16);
                if (size == 0)
                {
                    break;
                }

                content.Write(body, lineEnd + 1, size);
                position = lineEnd + 1 + size + 2;
            }

            return content.ToArray();
        }

        public void Dispose() => _listener.Close();
    }
}
