// Stand-in for the VeriFone Point payment terminal (a device on the network) that 046's driver
// talks to: one XML TRANSACTION element per TCP connection on the primary port, cancels on the
// port after it. It pairs with the register (REGISTER: a random MAC key, encrypted with the
// register's RSA key, for the entry code keyed on the terminal), then refuses every request not
// signed with that key (HMAC-SHA256 of a rising COUNTER). Payments are charged to the card
// presented on the terminal through a CardLedger; receipts, last transaction, voids, tip adjusts
// (a CAPTURE naming an earlier one's CTROUTD) and sessions are kept; GET_CARD_DATA reads the
// presented card (number, track 2, expiry); other commands answer "not supported".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class VeriFonePointTerminal : IDisposable
    {
        private const int Success = -1, Captured = 4, Approved = 5, Declined = 6, Voided = 7, ExistingSession = 59003,
            CommandNotSupported = 59006, MacLabelNotFound = 40007, Unregistered = 59045;

        private readonly TcpListener _primary = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpListener _secondary;
        private readonly Dictionary<string, byte[]> _macKeys = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, uint> _lastCounters = new Dictionary<string, uint>();
        private readonly List<XElement> _requests = new List<XElement>();
        private readonly object _lock = new object();
        private string _invoice;
        private XElement _lastTransaction;
        private string _cardNumber;
        private string _cardExpiry;

        public VeriFonePointTerminal()
        {
            _primary.Start();
            Port = (ushort)((IPEndPoint)_primary.LocalEndpoint).Port;
            _secondary = new TcpListener(IPAddress.Loopback, Port + 1);
            _secondary.Start();
            new Thread(() => Serve(_primary)) { IsBackground = true }.Start();
            new Thread(() => Serve(_secondary)) { IsBackground = true }.Start();
        }

        public ushort Port { get; }

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>
        /// The entry code the clerk keyed on the terminal to pair it; REGISTER must carry it.
        /// </summary>
        public ushort? KeyedEntryCode { get; set; }

        public bool SessionOpen { get; private set; }

        /// <summary>
        /// The requests received, in order.
        /// </summary>
        public IReadOnlyList<XElement> Requests { get { lock (_lock) return _requests.ToArray(); } }

        /// <summary>
        /// The card the customer swipes for the next payments (number and MMYY expiry).
        /// </summary>
        public void PresentCard(string number, string expiryMonthYear)
        {
            _cardNumber = number;
            _cardExpiry = expiryMonthYear;
        }

        private void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient connection;
                try { connection = listener.AcceptTcpClient(); }
                catch (Exception) { return; }

                using (connection)
                {
                    try
                    {
                        var stream = connection.GetStream();
                        XElement request;
                        using (var reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, CloseInput = false, IgnoreWhitespace = true }))
                            request = ReadElement(reader);

                        XElement reply;
                        lock (_lock)
                        {
                            _requests.Add(request);
                            reply = Handle(request);
                        }

                        var bytes = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    catch (Exception)
                    {
                        // A connection dropped by the register: nothing to answer.
                    }
                }
            }
        }

        /// <summary>
        /// One element, read up to its end tag only: the register keeps the connection open for
        /// the reply.
        /// </summary>
        private static XElement ReadElement(XmlReader reader)
        {
            var open = new Stack<XElement>();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    var element = new XElement(reader.Name);
                    if (open.Count > 0)
                        open.Peek().Add(element);
                    if (!reader.IsEmptyElement)
                        open.Push(element);
                    else if (open.Count == 0)
                        return element;
                }
                else if (reader.NodeType == XmlNodeType.Text && open.Count > 0)
                    open.Peek().Add(reader.Value);
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    var element = open.Pop();
                    if (open.Count == 0)
                        return element;
                }
            }

            throw new XmlException("The connection closed before the request was complete.");
        }

        private XElement Handle(XElement request)
        {
            var functionType = (string)request.Element("FUNCTION_TYPE");
            var command = (string)request.Element("COMMAND");

            if (functionType == "SECURITY" && command == "REGISTER")
                return Register(request);

            var refusal = CheckMac(request, command == "UNREGISTER");
            if (refusal != null)
                return refusal;

            switch (functionType + "/" + command)
            {
                case "SECURITY/TEST_MAC":
                    return Reply(Success, "OK");
                case "SECURITY/UNREGISTER":
                    _macKeys.Remove((string)request.Element("MAC_LABEL"));
                    return Reply(Success, "UNREGISTERED");
                case "SESSION/START":
                    if (SessionOpen)
                        return Reply(ExistingSession, "SESSION IN PROGRESS");
                    SessionOpen = true;
                    _invoice = (string)request.Element("INVOICE");
                    return Reply(Success, "SESSION STARTED");
                case "SESSION/FINISH":
                    SessionOpen = false;
                    return Reply(Success, "SESSION FINISHED");
                case "PAYMENT/CAPTURE" when request.Element("CTROUTD") != null:
                    return Adjust(request);
                // CAPTURE and AUTH take the same ledger path here and differ only in result code
                // and text. On a real Point terminal a CAPTURE is a sale sent on for settlement,
                // while an AUTH only reserves the amount.
                case "PAYMENT/CAPTURE":
                case "PAYMENT/AUTH":
                    return Charge(request, command == "CAPTURE");
                case "PAYMENT/VOID":
                    var reference = (string)request.Element("CTROUTD");
                    return Ledger.Void(reference)
                        ? Reply(Voided, "VOIDED", new XElement("CTROUTD", reference), new XElement("APPROVED_AMOUNT", Ledger.Find(reference).Amount.ToString("F2", CultureInfo.InvariantCulture)))
                        : Reply(Declined, "CANNOT VOID");
                case "DEVICE/GET_CARD_DATA":
                    // The track 2 here is built from the presented number with the MMYY expiry
                    // turned to YYMM and a fixed service code, and nothing follows it; for
                    // example, expiry 1225 gives number=2512101. A real swipe returns the card's
                    // own track data.
                    return Reply(Success, "CARD DATA CAPTURED", new XElement("ACCT_NUM", _cardNumber),
                        new XElement("CARD_TRACK2", _cardNumber + "=" + _cardExpiry.Substring(2, 2) + _cardExpiry.Substring(0, 2) + "101"),
                        new XElement("CARD_EXP_MONTH", _cardExpiry.Substring(0, 2)), new XElement("CARD_EXP_YEAR", _cardExpiry.Substring(2, 2)));
                case "REPORT/LAST_TRAN":
                    return _lastTransaction != null ? new XElement(_lastTransaction) : Reply(Success, "NO TRANSACTION");
                // On a real Point terminal this port cancels the command still running on the
                // primary port. Here requests are handled one at a time under the lock, so this
                // always answers that there is nothing to cancel.
                case "SECONDARYPORT/CANCEL":
                    return Reply(Success, "NOTHING TO CANCEL", new XElement("SECONDARY_DATA", 2));
                default:
                    return Reply(CommandNotSupported, "COMMAND NOT SUPPORTED");
            }
        }

        private XElement Register(XElement request)
        {
            if (KeyedEntryCode == null || (string)request.Element("ENTRY_CODE") != KeyedEntryCode.Value.ToString("D4"))
                return Reply(Unregistered, "ENTRY CODE MISMATCH");

            var macKey = new byte[32];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(macKey);
            byte[] encrypted;
            using (var rsa = new RSACryptoServiceProvider { PersistKeyInCsp = false })
            {
                rsa.FromXmlString((string)request.Element("KEY"));
                encrypted = rsa.Encrypt(macKey, false);
            }

            var label = "P_" + (_macKeys.Count + 1).ToString("D3");
            _macKeys[label] = macKey;
            KeyedEntryCode = null;
            return Reply(Success, "REGISTERED", new XElement("MAC_KEY", Convert.ToBase64String(encrypted)), new XElement("MAC_LABEL", label));
        }

        /// <summary>
        /// Null when the request is signed with a paired key and a counter above the last one.
        /// </summary>
        private XElement CheckMac(XElement request, bool labelOnly)
        {
            var label = (string)request.Element("MAC_LABEL");
            if (label == null || !_macKeys.TryGetValue(label, out var key))
                return Reply(MacLabelNotFound, "MAC LABEL NOT FOUND");
            if (labelOnly)
                return null;

            var counterText = (string)request.Element("COUNTER");
            using (var hmac = new HMACSHA256(key))
            {
                var expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(counterText ?? string.Empty)));
                if (!uint.TryParse(counterText, out var counter) || (string)request.Element("MAC") != expected
                    || (_lastCounters.TryGetValue(label, out var last) && counter <= last))
                    return Reply(Unregistered, "MAC VERIFICATION FAILED");
                _lastCounters[label] = counter;
            }

            return null;
        }

        private XElement Charge(XElement request, bool capture)
        {
            var amount = decimal.Parse((string)request.Element("TRANS_AMOUNT"), CultureInfo.InvariantCulture);
            // The card charged is the one set by PresentCard, not one the customer presents at the
            // device as on a real terminal.
            var authorization = Ledger.Authorize(_cardNumber, CardLedger.ExpiryFromMonthYear(_cardExpiry), amount, out var reason);
            if (authorization == null)
                return Reply(Declined, reason ?? "DECLINED", new XElement("TRANS_AMOUNT", amount.ToString("F2", CultureInfo.InvariantCulture)));

            var masked = new string('*', _cardNumber.Length - 4) + _cardNumber.Substring(_cardNumber.Length - 4);
            var approved = authorization.Amount.ToString("F2", CultureInfo.InvariantCulture);
            var code = capture ? Captured : Approved;
            var reply = Reply(code, capture ? "CAPTURED" : "APPROVED",
                new XElement("RESULT", capture ? "CAPTURED" : "APPROVED"),
                new XElement("APPROVED_AMOUNT", approved),
                new XElement("TRANS_AMOUNT", amount.ToString("F2", CultureInfo.InvariantCulture)),
                new XElement("AUTH_CODE", authorization.AuthCode),
                new XElement("CTROUTD", authorization.Reference),
                new XElement("TROUTD", authorization.Reference),
                new XElement("INVOICE", _invoice),
                new XElement("ACCT_NUM", masked),
                new XElement("PAYMENT_MEDIA", Media(_cardNumber)),
                new XElement("PAYMENT_TYPE", "CREDIT"),
                new XElement("CARD_EXP_MONTH", _cardExpiry?.Substring(0, 2)),
                new XElement("CARD_EXP_YEAR", _cardExpiry?.Substring(2, 2)),
                new XElement("RECEIPT",
                    new XElement("TEXTLINE", "SALE"),
                    new XElement("TEXTLINE", masked),
                    new XElement("TEXTLINE", "Total:" + approved.PadLeft(14)),
                    new XElement("TEXTLINE", "AUTH " + authorization.AuthCode)));

            _lastTransaction = new XElement(reply);
            _lastTransaction.Element("RESULT_CODE").Remove();
            _lastTransaction.Add(new XElement("STATUS_CODE", code));
            return reply;
        }

        /// <summary>
        /// A tip added to an earlier charge: its total becomes TRANS_AMOUNT (base and tip).
        /// </summary>
        private XElement Adjust(XElement request)
        {
            var authorization = Ledger.Find((string)request.Element("CTROUTD"));
            if (authorization == null || authorization.Voided)
                return Reply(Declined, "TRANSACTION NOT FOUND");

            authorization.Tip = decimal.Parse((string)request.Element("TIP_AMOUNT"), CultureInfo.InvariantCulture);
            var total = decimal.Parse((string)request.Element("TRANS_AMOUNT"), CultureInfo.InvariantCulture);
            if (Ledger.GetAvailable(authorization.CardNumber) != null)
                Ledger.Load(authorization.CardNumber, authorization.Amount - total); // the card pays the difference
            authorization.Amount = total;
            return Reply(Captured, "CAPTURED",
                new XElement("APPROVED_AMOUNT", authorization.Amount.ToString("F2", CultureInfo.InvariantCulture)),
                new XElement("TIP_AMOUNT", authorization.Tip.ToString("F2", CultureInfo.InvariantCulture)),
                new XElement("AUTH_CODE", authorization.AuthCode),
                new XElement("CTROUTD", authorization.Reference),
                new XElement("PAYMENT_MEDIA", Media(authorization.CardNumber)),
                new XElement("PAYMENT_TYPE", "CREDIT"));
        }

        private static string Media(string number)
        {
            switch (number[0])
            {
                case '3': return "AMEX";
                case '4': return "VISA";
                case '5': return "MC";
                case '6': return "DISC";
                default: return string.Empty;
            }
        }

        private static XElement Reply(int resultCode, string text, params XElement[] fields)
        {
            return new XElement("RESPONSE",
                new XElement("RESPONSE_TEXT", text),
                new XElement("RESULT_CODE", resultCode),
                new XElement("TERMINATION_STATUS", resultCode == Declined || resultCode > 100 ? "FAILURE" : "SUCCESS"),
                fields);
        }

        public void Dispose()
        {
            _primary.Stop();
            _secondary.Stop();
        }
    }
}
