// Stand-in for the FiPay payment terminal (a device with its card host) that the FiPay
// payment-device driver (040) reaches over TCP through SELVARA.Lib.PrivoZo: on 127.0.0.1,
// comma-separated records, each ended by PrivoZo's record terminator, on a connection the driver
// keeps open. A transaction request (command 100) for its store and terminal numbers is answered
// with a 101 record: a sale charges the card presented at the terminal through a CardLedger, a
// void gives back the authorization of the invoice it names; any other transaction, and a request
// for another store or terminal, is refused (action code 8).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.CardHosts
{
    public class FiPayTerminal : IDisposable
    {
        // Field positions of the records (the driver's FiPayFieldNumber).
        private const int Command = 0, ActionCode = 3, DebitCredit = 5, StoreNumber = 7, TerminalNumber = 8, TranType = 9,
            CardType = 11, Account = 12, ExpDate = 13, Amount = 15, Invoice = 16, OrgAmount = 19, Options = 20,
            PosEchoField = 33, AuthCode = 36, ReceiptDisplay = 37, Date = 49, Time = 50, ProductInfo = 55;

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string _storeNumber;
        private readonly string _terminalNumber;
        private readonly ConcurrentDictionary<string, string> _referenceByInvoice = new ConcurrentDictionary<string, string>();
        private string _cardNumber;
        private string _cardType;

        public FiPayTerminal(string storeNumber, string terminalNumber)
        {
            _storeNumber = storeNumber;
            _terminalNumber = terminalNumber;
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>The records taken, as sent.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>The card the customer presents for the next transactions, and its brand code (e.g. "VISA").</summary>
        public void PresentCard(string cardNumber, string cardType)
        {
            _cardNumber = cardNumber;
            _cardType = cardType;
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
                _ = Task.Run(() => Converse(connection));
            }
        }

        private void Converse(TcpClient connection)
        {
            using (connection)
            using (var reader = new StreamReader(connection.GetStream(), Encoding.UTF8))
            {
                var stream = connection.GetStream();
                try
                {
                    string record;
                    while ((record = reader.ReadLine()) != null)
                    {
                        Requests.Enqueue(record);
                        var reply = Encoding.UTF8.GetBytes(Answer(record.Split(',')) + "\n");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private string Answer(string[] request)
        {
            var reply = new string[ProductInfo + 1];
            for (var i = 0; i <= Math.Min(request.Length - 1, ProductInfo); i++)
                reply[i] = request[i];
            reply[Command] = (int.Parse(request[Command], CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);

            if (request[Command] != "100" || request[StoreNumber] != _storeNumber || request[TerminalNumber] != _terminalNumber)
                return Refuse(reply, "INVALID REQUEST");

            int.TryParse(request[Amount], NumberStyles.Integer, CultureInfo.InvariantCulture, out var cents);
            switch (request[TranType])
            {
                case "BinLookUp":
                case "Sale":
                    var authorization = Ledger.Authorize(_cardNumber, null, cents / 100m, out var declineReason);
                    if (authorization == null)
                        return Refuse(reply, declineReason);
                    _referenceByInvoice[request[Invoice]] = authorization.Reference;
                    reply[TranType] = "Sale";
                    reply[Account] = _cardNumber.Substring(_cardNumber.Length - 4); // the last four digits, which the driver masks
                    reply[CardType] = _cardType;
                    reply[ExpDate] = "1230";
                    reply[Amount] = ((int)(authorization.Amount * 100)).ToString(CultureInfo.InvariantCulture);
                    reply[OrgAmount] = request[Amount];
                    reply[Options] = "*CEM_Insert";
                    reply[PosEchoField] = authorization.Reference;
                    reply[AuthCode] = authorization.AuthCode;
                    reply[ProductInfo] = "<9f06>A0000000031010</9f06><9f12>" + _cardType + " CREDIT</9f12>";
                    return Approve(reply);
                case "Void":
                    var original = _referenceByInvoice.TryGetValue(request[Account] ?? "", out var reference) ? Ledger.Find(reference) : null;
                    if (original == null || !Ledger.Void(reference))
                        return Refuse(reply, "NO SUCH TRANSACTION");
                    reply[TranType] = "VoidSale";
                    reply[Amount] = ((int)(original.Amount * 100)).ToString(CultureInfo.InvariantCulture);
                    reply[AuthCode] = original.AuthCode;
                    return Approve(reply);
                default:
                    return Refuse(reply, "NOT SUPPORTED");
            }
        }

        private static string Approve(string[] reply)
        {
            reply[ActionCode] = "0";
            reply[ReceiptDisplay] = "APPROVED";
            reply[Date] = DateTime.Now.ToString("MMddyy", CultureInfo.InvariantCulture);
            reply[Time] = DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture);
            return string.Join(",", reply);
        }

        private static string Refuse(string[] reply, string reason)
        {
            reply[ActionCode] = "8";
            reply[ReceiptDisplay] = reason;
            return string.Join(",", reply);
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
