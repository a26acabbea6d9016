// Stand-in base for the card processors' HTTP hosts (their gateways are outside servers): an
// HttpListener on 127.0.0.1 at a free port that hands each request body to the host's Handle
// and writes back what it answers. Url is what a test puts in the processor's connection
// settings.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.CardHosts
{
    public abstract class LoopbackHttpHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        protected LoopbackHttpHost()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Url { get; }

        /// <summary>
        /// Answers one request: the body to send back and its content type.
        /// </summary>
        protected abstract string Handle(string path, string body, out string contentType);

        /// <summary>
        /// A host that checks the request's headers reads them here before Handle.
        /// </summary>
        protected virtual string HandleRequest(HttpListenerRequest request, string body, out string contentType)
        {
            return Handle(request.Url.AbsolutePath, body, out contentType);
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
                    body = reader.ReadToEnd();
                string reply;
                string contentType;
                try
                {
                    reply = HandleRequest(context.Request, body, out contentType);
                    context.Response.StatusCode = 200;
                }
                catch (Exception e)
                {
                    reply = e.Message;
                    contentType = "text/plain";
                    context.Response.StatusCode = 500;
                }

                var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
