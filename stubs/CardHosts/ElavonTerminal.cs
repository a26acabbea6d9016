// Stand-in for the Elavon payment terminal (a device with its card host) that the Elavon
// payment-device driver (038) reaches over TCP: on 127.0.0.1, one message a connection, lines of
// "field,value" ended by 0x04, answered in the same form and echoing the transaction type (field 1)
// and reference number (field 7). For its terminal id (field 109), a sale (type 02) charges the card
// presented at the terminal through a CardLedger and a void (type 11) gives back the sale whose
// reference it names; gateway code 0000 (field 1003). A decline, a void naming no sale, another
// terminal id and every other transaction are refused with code 0060.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.CardHosts
{
    public class ElavonTerminal : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string _terminalId;
        private readonly ConcurrentDictionary<string, string> _authorizationByReference = new ConcurrentDictionary<string, string>();
        private string _cardNumber;
        private string _cardTypeText;

        public ElavonTerminal(string terminalId)
        {
            _terminalId = terminalId;
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>The messages taken, as sent.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>The card the customer presents for the next sales, with the card type the terminal reads (e.g. "VISA").</summary>
        public void PresentCard(string cardNumber, string cardTypeText)
        {
            _cardNumber = cardNumber;
            _cardTypeText = cardTypeText;
        }

        private async Task Serve()
        {
            while (true)
            {
                TcpClient connection;
                try
                {
                    connection = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                using (connection)
                {
                    var stream = connection.GetStream();
                    var request = new StringBuilder();
                    var buffer = new byte[4096];
                    int read;
                    while (!request.ToString().Contains("\u0004") && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        request.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    Requests.Enqueue(request.ToString());
                    var reply = Encoding.ASCII.GetBytes(Answer(request.ToString()));
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }

        private string Answer(string message)
        {
            var fields = message.Split(new[] { '\r', '\n', '\u0004' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(new[] { ',' }, 2)).Where(f => f.Length == 2)
                .GroupBy(f => f[0].Trim().TrimStart('0')).ToDictionary(g => g.Key, g => g.First()[1].Trim());
            string Field(int number) => fields.TryGetValue(number.ToString(), out var value) ? value : null;
            var reply = new StringBuilder().Append("1,").Append(Field(1)).Append("\r\n7,").Append(Field(7)).Append("\r\n");
            string Refused(string text) => reply.Append("1003,0060\r\n1010,").Append(text).Append("\r\n\u0004").ToString();
            if (Field(109) != _terminalId)
                return Refused("INVALID TERMINAL");

            decimal.TryParse(Field(2), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);
            CardLedger.Authorization authorization;
            switch (Field(1))
            {
                case "02":
                    authorization = Ledger.Authorize(_cardNumber, null, amount, out var declineReason);
                    if (authorization == null)
                        return Refused(declineReason);
                    _authorizationByReference[Field(7)] = authorization.Reference;
                    reply.Append("115,").Append(Field(115)).Append("\r\n1000,").Append(_cardTypeText)
                        .Append("\r\n1008,").Append(new string('X', _cardNumber.Length - 4) + _cardNumber.Substring(_cardNumber.Length - 4)).Append("\r\n");
                    break;
                case "11":
                    _authorizationByReference.TryGetValue(Field(7) ?? "", out var reference);
                    authorization = Ledger.Find(reference);
                    if (!Ledger.Void(reference))
                        return Refused("NO SUCH TRANSACTION");
                    reply.Append("2,").Append(authorization.Amount.ToString("0.00", CultureInfo.InvariantCulture)).Append("\r\n");
                    break;
                default:
                    return Refused("NOT SUPPORTED");
            }

            return reply.Append("6,").Append(authorization.AuthCode).Append("\r\n130,").Append(authorization.Amount.ToString("0.00", CultureInfo.InvariantCulture))
                .Append("\r\n201,0\r\n1003,0000\r\n1010,APPROVAL\r\n\u0004").ToString();
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
