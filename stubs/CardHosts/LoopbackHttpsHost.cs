// Stand-in base for the card processors' HTTPS hosts (outside servers): a TLS listener on
// 127.0.0.1 at a free port, serving the loopback certificate, that reads each HTTP request
// (answering "100 Continue" when asked), hands its body to the host's Handle and writes back
// what it answers. Url is what a test puts in the processor's connection settings.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;

namespace Stubs.CardHosts
{
    public abstract class LoopbackHttpsHost : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        protected LoopbackHttpsHost()
        {
            _listener.Start();
            Url = $"https://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}/";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        /// <summary>
        /// Answers one request: the body to send back and its content type.
        /// </summary>
        protected abstract string Handle(string path, string soapAction, string body, out string contentType);

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                new Thread(() => Answer(client)) { IsBackground = true }.Start();
            }
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (var tls = new SslStream(client.GetStream()))
            {
                try
                {
                    tls.AuthenticateAsServer(LoopbackTls.Certificate, false, SslProtocols.Tls12, false);
                    var headers = ReadHeaders(tls);
                    var lines = headers.Split(new[] { "\r\n" }, StringSplitOptions.None);
                    var path = lines[0].Split(' ')[1];
                    string Header(string name)
                    {
                        foreach (var line in lines)
                            if (line.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
                                return line.Substring(name.Length + 1).Trim();
                        return null;
                    }

                    if (string.Equals(Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(tls, "HTTP/1.1 100 Continue\r\n\r\n");

                    // Only a Content-Length body is read, so a chunked request body, which an
                    // HTTP/1.1 server is required to accept, arrives at Handle here as an empty
                    // string.
                    var body = new byte[int.Parse(Header("Content-Length") ?? "0")];
                    for (var read = 0; read < body.Length;)
                        read += tls.Read(body, read, body.Length - read);

                    string reply;
                    string contentType;
                    var status = "200 OK";
                    try
                    {
                        reply = Handle(path, Header("SOAPAction")?.Trim('"'), Encoding.UTF8.GetString(body), out contentType);
                    }
                    catch (Exception e)
                    {
                        reply = e.Message;
                        contentType = "text/plain";
                        status = "500 Internal Server Error";
                    }

                    var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                    // Every answer closes the connection, so each connection carries one request,
                    // where a real HTTP/1.1 server would by default keep the connection open for
                    // more.
                    Write(tls, $"HTTP/1.1 {status}\r\nContent-Type: {contentType}\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
                    tls.Write(bytes, 0, bytes.Length);
                    tls.Flush();
                }
                catch (IOException)
                {
                }
                catch (AuthenticationException)
                {
                }
            }
        }

        private static string ReadHeaders(Stream stream)
        {
            var text = new StringBuilder();
            while (!text.ToString().EndsWith("\r\n\r\n"))
            {
                var value = stream.ReadByte();
                if (value < 0)
                    throw new IOException("Connection closed");
                text.Append((char)value);
            }
            return text.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
