// Stand-in for the Tender Retail Merchant Connect Multi terminal (a device with its card host)
// that the TenderRetail payment-device driver (045) reaches over TCP: on 127.0.0.1, one request
// a connection (a fixed-width text line ended by CR LF, in Windows-1252), answered with tagged
// lines ("RES:", "AMT:", ...) and an empty receipt block, then the connection is closed. A card
// sale (transaction types 0x and E0) charges the card presented at the terminal through a
// CardLedger; a request for another terminal id, and every other transaction, is refused.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.CardHosts
{
    public class TenderRetailTerminal : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string _terminalId;
        private readonly Encoding _encoding = Encoding.GetEncoding(1252);
        private string _cardNumber;
        private string _cardTypeText;

        public TenderRetailTerminal(string terminalId)
        {
            _terminalId = terminalId;
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>The requests taken, as sent.</summary>
        public System.Collections.Concurrent.ConcurrentQueue<string> Requests { get; } = new System.Collections.Concurrent.ConcurrentQueue<string>();

        /// <summary>
        /// The card the customer swipes for the next transactions, with the card type the terminal
        /// reads from it (e.g. "VISA [50]").
        /// </summary>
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
                    var request = new MemoryStream();
                    var buffer = new byte[1024];
                    while (!_encoding.GetString(request.ToArray()).EndsWith("\n"))
                    {
                        var read = stream.Read(buffer, 0, buffer.Length);
                        if (read == 0)
                            break;
                        request.Write(buffer, 0, read);
                    }

                    var text = _encoding.GetString(request.ToArray());
                    Requests.Enqueue(text);
                    var reply = _encoding.GetBytes(Answer(text));
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }

        private string Answer(string request)
        {
            var type = request.Substring(0, 2);
            if (Field(request, 69, 12) != _terminalId)
                return Reply("0[48]", "INVALID TERMINAL", null);
            if (!(type[0] == '0' || type == "E0"))
                return Reply("0[48]", "NOT SUPPORTED", null);

            decimal.TryParse(Field(request, 47, 10), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);
            var authorization = Ledger.Authorize(_cardNumber, null, amount, out var declineReason);
            if (authorization == null)
                return Reply("0[48]", declineReason, null);

            var fields = new StringBuilder()
                .Append("AMT:").Append(amount.ToString(CultureInfo.InvariantCulture)).Append("\r\n")
                .Append("TAT:").Append(authorization.Amount.ToString(CultureInfo.InvariantCulture)).Append("\r\n")
                .Append("AUT:").Append(authorization.AuthCode).Append("\r\n")
                .Append("REF:").Append(authorization.Reference).Append("\r\n")
                .Append("CRN:").Append(new string('*', _cardNumber.Length - 4) + _cardNumber.Substring(_cardNumber.Length - 4)).Append("\r\n")
                .Append("CRT:").Append(_cardTypeText).Append("\r\n")
                .Append("INV:").Append(Field(request, 57, 12)).Append("\r\n")
                .Append("DAT:").Append(DateTime.Now.ToString("yy/MM/dd", CultureInfo.InvariantCulture)).Append("\r\n")
                .Append("TIM:").Append(DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture)).Append("\r\n");
            return Reply("1[49]", "APPROVED", fields.ToString());
        }

        private static string Field(string request, int start, int length)
        {
            return request.Length <= start ? string.Empty : request.Substring(start, Math.Min(length, request.Length - start)).Trim();
        }

        private static string Reply(string status, string message, string fields)
        {
            return "RES:" + status + "\r\n" + fields + "DSP:" + message + "\r\nRCP:" + message + "\r\nRCT\u001C\u001C\u0003";
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
