// Stand-in for the FreedomPay FCC client with its lane terminal (a device with its card host) that
// the FreedomPay (041) and FakePay (039) payment-device drivers reach over HTTP: on 127.0.0.1, a
// POSRequest XML body answered with a POSResponse. For its store and terminal ids, a card sale
// charges the card presented at the terminal (number, expiry) through a CardLedger, its RequestId
// the ledger's reference; a refund gives the amount back to that card, a void gives back the sale
// its RequestId names, and a gift card activation loads the card in the request; decision "A".
// Declines, a void naming no sale, other requests and other store or terminal ids are refused
// with decision "R".
using System.Collections.Concurrent;
using System.Globalization;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class FreedomPayTerminal : LoopbackHttpHost
    {
        private readonly string _storeId;
        private readonly string _terminalId;
        private string _cardNumber;
        private string _issuerName;
        private System.DateTime _expiry;
        private int _nextRefund = 1;

        public FreedomPayTerminal(string storeId, string terminalId)
        {
            _storeId = storeId;
            _terminalId = terminalId;
        }

        /// <summary>The port the drivers' settings name (both of their ports).</summary>
        public int Port => new System.Uri(Url).Port;

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>The request bodies taken, as sent.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>The card the customer presents for the next transactions, with its issuer (e.g. "VISA") and expiry month.</summary>
        public void PresentCard(string cardNumber, string issuerName, System.DateTime expiry)
        {
            _cardNumber = cardNumber;
            _issuerName = issuerName;
            _expiry = expiry;
        }

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            Requests.Enqueue(body);
            var request = XElement.Parse(body);
            string Value(string name) => request.Element(name)?.Value;
            decimal.TryParse(Value("ChargeAmount"), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);
            var reply = new XElement("POSResponse", new XElement("MerchantReferenceCode", Value("MerchantReferenceCode")));
            XElement Refused(string message) => Add(reply, "Decision", "R", "Message", message, "ErrorCode", "3021");
            if (Value("StoreId") != _storeId || Value("TerminalId") != _terminalId)
                return Refused("INVALID STORE OR TERMINAL").ToString(SaveOptions.DisableFormatting);

            switch (Value("RequestType"))
            {
                case "Sale" when Value("CardNumber") == null:
                    var sale = Ledger.Authorize(_cardNumber, _expiry, amount, out var declineReason);
                    if (sale == null)
                        return Refused(declineReason).ToString(SaveOptions.DisableFormatting);
                    Add(reply, "RequestId", sale.Reference, "ApprovalCode", sale.AuthCode, "TransactionId", "T" + sale.Reference);
                    return Approved(reply, sale.Amount, _cardNumber);
                case "Refund":
                    if (Ledger.GetAvailable(_cardNumber) != null)
                        Ledger.Load(_cardNumber, amount);
                    var refund = _nextRefund++;
                    Add(reply, "RequestId", "R" + refund, "ApprovalCode", "RF" + refund);
                    return Approved(reply, amount, _cardNumber);
                case "Void":
                    var original = Ledger.Find(Value("RequestId"));
                    if (!Ledger.Void(Value("RequestId")))
                        return Refused("NO SUCH TRANSACTION").ToString(SaveOptions.DisableFormatting);
                    Add(reply, "RequestId", original.Reference, "ApprovalCode", original.AuthCode, "TransactionId", "T" + original.Reference);
                    return Approved(reply, original.Amount, original.CardNumber);
                case "Activate":
                    var balance = Ledger.Load(Value("CardNumber"), amount);
                    Add(reply, "RequestId", "G" + Value("MerchantReferenceCode"), "AccountBalance", balance.ToString(CultureInfo.InvariantCulture));
                    return Approved(reply, amount, Value("CardNumber"), "gc");
                default:
                    return Refused("NOT SUPPORTED").ToString(SaveOptions.DisableFormatting);
            }
        }

        private string Approved(XElement reply, decimal amount, string cardNumber, string cardType = "credit")
        {
            Add(reply, "Decision", "A", "ErrorCode", "0", "ApprovedAmount", amount.ToString(CultureInfo.InvariantCulture), "TipAmount", "0",
                "CardType", cardType, "MaskedCardNumber", new string('X', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4));
            if (cardType == "credit")
                Add(reply, "IssuerName", _issuerName, "ExpiryDate", _expiry.ToString("MM/yyyy", CultureInfo.InvariantCulture));
            return reply.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Adds elements given as name, value, name, value, ...</summary>
        private static XElement Add(XElement reply, params string[] namesAndValues)
        {
            for (var i = 0; i < namesAndValues.Length; i += 2)
                reply.Add(new XElement(namesAndValues[i], namesAndValues[i + 1]));
            return reply;
        }
    }
}
