// Stand-in for the Telnet client package (PrimS.Telnet), not served here: a line-based client over
// a plain TcpClient, with the members the order-confirmation displays call.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PrimS.Telnet
{
    public class Client : IDisposable
    {
        private readonly TcpClient _tcpClient;
        private readonly NetworkStream _stream;
        private readonly CancellationToken _token;

        public Client(string hostName, int port, CancellationToken token)
        {
            _token = token;
            _tcpClient = new TcpClient();
            _tcpClient.Connect(hostName, port);
            _stream = _tcpClient.GetStream();
        }

        public bool IsConnected => _tcpClient.Connected;

        public void WriteLine(string command)
        {
            var bytes = Encoding.ASCII.GetBytes(command + "\n");
            _stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads what arrives until nothing more comes within the timeout.
        /// </summary>
        public async Task<string> ReadAsync(TimeSpan timeout)
        {
            var text = new StringBuilder();
            var buffer = new byte[1024];
            while (!_token.IsCancellationRequested)
            {
                var read = _stream.ReadAsync(buffer, 0, buffer.Length, _token);
                if (await Task.WhenAny(read, Task.Delay(timeout)) != read || read.Result == 0)
                {
                    break;
                }
                text.Append(Encoding.ASCII.GetString(buffer, 0, read.Result));
            }
            return text.ToString();
        }

        public void Dispose()
        {
            _stream.Dispose();
            _tcpClient.Close();
        }
    }
}
