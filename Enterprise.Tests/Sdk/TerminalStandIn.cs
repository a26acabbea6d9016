using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// Stand-in for the payment terminal (a device): it connects to the SDK's terminal port on
    /// loopback, sends heartbeats, takes the request the SDK hands back and answers it with what
    /// the test's handler builds from it.
    /// </summary>
    public sealed class TerminalStandIn : IDisposable
    {
        private const string Stx = "<<STX>>", Etx = "<<ETX>>";
        private readonly TcpClient client = new TcpClient();
        private readonly Func<string, JObject, JObject> answer;
        private readonly Func<string, string> openPayload;
        private readonly Thread loop;
        private volatile bool stopped;
        private readonly object line = new object();

        /// <param name="answer">Request name and request body to the response body.</param>
        /// <param name="openPayload">Encrypted payload message to the request inside it (the terminal holds the key).</param>
        public TerminalStandIn(int port, Func<string, JObject, JObject> answer, Func<string, string> openPayload)
        {
            this.answer = answer;
            this.openPayload = openPayload;
            client.Connect("127.0.0.1", port);
            loop = new Thread(Run) { IsBackground = true };
            loop.Start();
        }

        public string LastRequestName { get; private set; }

        public JObject LastRequest { get; private set; }

        /// <summary>
        /// Sends one message of the terminal's own (not an answer) and returns the SDK's reply.
        /// </summary>
        public string Send(string message)
        {
            return Exchange(message);
        }

        private string Exchange(string message)
        {
            lock (line)
                return ExchangeOnLine(message);
        }

        private string ExchangeOnLine(string message)
        {
            var stream = client.GetStream();
            byte[] data = Encoding.UTF8.GetBytes(Stx + message + Etx);
            stream.Write(data, 0, data.Length);
            var reply = new StringBuilder();
            var buffer = new byte[65536];
            stream.ReadTimeout = 5000;
            while (!reply.ToString().Contains(Etx))
            {
                int read = stream.Read(buffer, 0, buffer.Length);
                if (read == 0)
                    throw new SocketException();
                reply.Append(Encoding.UTF8.GetString(buffer, 0, read));
            }
            return reply.ToString().Replace(Stx, string.Empty).Replace(Etx, string.Empty);
        }

        private void Run()
        {
            try
            {
                while (!stopped)
                {
                    string reply = Exchange("{\"HeartBeat\":{\"EventType\":\"00\"}}");
                    var message = JObject.Parse(reply);
                    if (((JProperty)message.First).Name == "PayloadRequest")
                        message = JObject.Parse(openPayload(reply));
                    var first = (JProperty)message.First;
                    if (first.Name.EndsWith("Request"))
                    {
                        LastRequestName = first.Name;
                        LastRequest = (JObject)first.Value;
                        var body = answer(first.Name, (JObject)first.Value);
                        var response = new JObject
                        {
                            [first.Name.Replace("Request", "Response")] = body,
                            ["AdditionalInfo"] = message["AdditionalInfo"]
                        };
                        Exchange(response.ToString(Newtonsoft.Json.Formatting.None));
                    }
                    Thread.Sleep(200);
                }
            }
            catch (Exception) when (stopped)
            {
            }
        }

        public void Dispose()
        {
            stopped = true;
            client.Close();
        }
    }
}
