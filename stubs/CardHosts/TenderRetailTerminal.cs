// Stand-in for the Tender Retail Merchant Connect Multi terminal (a device with its card host)
// that the TenderRetail payment-device driver (045) reaches over TCP: on 127.0.0.1, one request
// a connection (a fixed-width text line ended by CR LF, in Windows-1252), answered with tagged
// lines ("RES:", "AMT:", ...) and an empty receipt block, then the connection is closed. A card
// sale (transaction types 0x and E0) charges the card presented at the terminal through a
// CardLedger, a refund (4x) credits it; a void of a sale (30) or of a refund (50) takes back the
// transaction its invoice and authorization number name; a batch summary (TT) counts the sales and
// refunds made. A request for another terminal id, a void naming no such transaction, and every
// other transaction, is refused.
using System;
using System.Collections.Generic;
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
        private readonly Dictionary<string, string> _invoiceByReference = new Dictionary<string, string>();
        private readonly List<Refund> _refunds = new List<Refund>();
        private string _cardNumber;
        private string _cardTypeText;

        private class Refund
        {
            public string AuthCode, CardNumber, Invoice;
            public decimal Amount;
            public bool Voided;
        }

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
            decimal.TryParse(Field(request, 47, 10), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);
            var invoice = Field(request, 57, 12);
            if (type == "30" || type == "50")
                return Void(type == "50", invoice, Field(request, 81, 10));
            if (type == "TT")
                return Reply("1[49]", "BATCH TOTALS", "C13:" + Ledger.Authorizations.Count + " C14:" + _refunds.Count + " \r\n");
            if (!(type[0] == '0' || type == "E0" || type[0] == '4'))
                return Reply("0[48]", "NOT SUPPORTED", null);

            string authCode, reference;
            decimal approved;
            if (type[0] == '4')
            {
                if (!CardLedger.PassesLuhn(_cardNumber) || amount <= 0)
                    return Reply("0[48]", "INVALID REFUND", null);
                if (Ledger.GetAvailable(_cardNumber) != null)
                    Ledger.Load(_cardNumber, amount);
                reference = "R" + (_refunds.Count + 1);
                authCode = "A" + reference;
                approved = amount;
                _refunds.Add(new Refund { AuthCode = authCode, CardNumber = _cardNumber, Invoice = invoice, Amount = amount });
            }
            else
            {
                var authorization = Ledger.Authorize(_cardNumber, null, amount, out var declineReason);
                if (authorization == null)
                    return Reply("0[48]", declineReason, null);
                _invoiceByReference[authorization.Reference] = invoice;
                authCode = authorization.AuthCode;
                reference = authorization.Reference;
                approved = authorization.Amount;
            }
            return Approved(amount, approved, authCode, reference, _cardNumber, invoice);
        }

        /// <summary>
        /// Takes back the sale or refund of the invoice with the authorization number given.
        /// </summary>
        private string Void(bool ofRefund, string invoice, string authCode)
        {
            if (ofRefund)
            {
                var refund = _refunds.Find(r => !r.Voided && r.AuthCode == authCode && r.Invoice == invoice);
                if (refund == null)
                    return Reply("0[48]", "NO SUCH TRANSACTION", null);
                refund.Voided = true;
                if (Ledger.GetAvailable(refund.CardNumber) != null)
                    Ledger.Load(refund.CardNumber, -refund.Amount);
                return Approved(refund.Amount, refund.Amount, refund.AuthCode, "V" + refund.AuthCode, refund.CardNumber, invoice);
            }

            foreach (var authorization in Ledger.Authorizations)
            {
                if (authorization.AuthCode == authCode && _invoiceByReference.TryGetValue(authorization.Reference, out var saleInvoice) &&
                    saleInvoice == invoice && Ledger.Void(authorization.Reference))
                    return Approved(authorization.Amount, authorization.Amount, authorization.AuthCode, "V" + authorization.Reference, authorization.CardNumber, invoice);
            }
            return Reply("0[48]", "NO SUCH TRANSACTION", null);
        }

        private string Approved(decimal amount, decimal approved, string authCode, string reference, string cardNumber, string invoice)
        {
            var fields = new StringBuilder()
                .Append("AMT:").Append(amount.ToString(CultureInfo.InvariantCulture)).Append("\r\n")
                .Append("TAT:").Append(approved.ToString(CultureInfo.InvariantCulture)).Append("\r\n")
                .Append("AUT:").Append(authCode).Append("\r\n")
                .Append("REF:").Append(reference).Append("\r\n")
                .Append("CRN:").Append(new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4)).Append("\r\n")
                .Append("CRT:").Append(_cardTypeText).Append("\r\n")
                .Append("INV:").Append(invoice).Append("\r\n")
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
