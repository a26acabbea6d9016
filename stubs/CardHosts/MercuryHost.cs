// Stand-in for the MercuryPay web service (an outside server): answers the SOAP calls
// CreditTransaction and GiftTransaction that Syrator.Payment.Mercury's client posts over HTTPS.
// The TStream request is run through a CardLedger: credit Sale/PreAuth and gift NoNSFSale
// authorize (partial approvals answer "PARTIAL AP"), credit VoidSaleByRecordNo voids the sale its
// RecordNo names (an unknown or voided one is declined), gift Issue/Reload/Return load the card,
// gift Balance reads it. A request whose merchant id and password don't match is declined. A CVV
// sent with a sale is checked against Cvv, giving the result code M or N.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class MercuryHost : LoopbackHttpsHost
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Mercury = "http://www.mercurypay.com";
        private readonly string _merchantId;
        private readonly string _password;

        public MercuryHost(string merchantId, string password)
        {
            _merchantId = merchantId;
            _password = password;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>
        /// One CVV holds for every card here, where a real issuer keeps each card's own. A sale
        /// whose CVVData differs from it is still approved and only gets CVVResult N.
        /// </summary>
        public string Cvv { get; set; } = "123";

        protected override string Handle(string path, string soapAction, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            var call = XElement.Parse(body).Element(Soap + "Body").Elements().First();
            var transaction = XElement.Parse((string)call.Element(Mercury + "tran")).Element("Transaction");
            var reply = Process(transaction, (string)call.Element(Mercury + "pw"), call.Name.LocalName == "GiftTransaction");
            var result = new XElement(Mercury + call.Name.LocalName + "Response", new XElement(Mercury + call.Name.LocalName + "Result", reply.ToString(SaveOptions.DisableFormatting)));
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", result)).ToString(SaveOptions.DisableFormatting);
        }

        private XElement Process(XElement transaction, string password, bool gift)
        {
            if ((string)transaction.Element("MerchantID") != _merchantId || password != _password)
                return Response("Declined", "INVALID MERCHANT", null);

            var account = transaction.Element("Account");
            var card = (string)account?.Element("AcctNo") ?? ((string)account?.Element("Track2"))?.TrimStart(';').Split('=')[0];
            var amount = decimal.TryParse((string)transaction.Element("Amount")?.Element("Purchase"), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : 0m;
            string F(decimal number) => number.ToString("F2", CultureInfo.InvariantCulture);

            switch ((string)transaction.Element("TranCode"))
            {
                case "Sale":
                case "PreAuth":
                case "NoNSFSale":
                {
                    var authorization = Ledger.Authorize(card, gift ? null : CardLedger.ExpiryFromMonthYear((string)account?.Element("ExpDate")), amount, out var reason);
                    if (authorization == null)
                        return Response("Declined", reason, null);
                    var amounts = new XElement("Amount", new XElement("Purchase", F(amount)), new XElement("Authorize", F(authorization.Amount)));
                    if (Ledger.GetAvailable(card) is decimal balance)
                        amounts.Add(new XElement("Balance", F(balance)));
                    var cvv = (string)transaction.Element("CVVData");
                    return Response("Approved", authorization.Amount < amount ? "PARTIAL AP" : "AP", new XElement("TranResponse",
                        new XElement("AcctNo", "XXXX" + card.Substring(card.Length - 4)), new XElement("AuthCode", authorization.AuthCode),
                        new XElement("RefNo", authorization.Reference), new XElement("RecordNo", authorization.Reference), amounts,
                        cvv == null ? null : new XElement("CVVResult", cvv == Cvv ? "M" : "N")));
                }
                case "VoidSaleByRecordNo":
                {
                    var record = (string)transaction.Element("RecordNo");
                    return Ledger.Void(record)
                        ? Response("Approved", "AP", new XElement("TranResponse", new XElement("AuthCode", Ledger.Find(record).AuthCode), new XElement("RecordNo", record)))
                        : Response("Declined", "NO SUCH RECORD", null);
                }
                case "Issue":
                case "Reload":
                case "Return":
                {
                    var balance = Ledger.Load(card, amount);
                    return Response("Approved", "AP", new XElement("TranResponse", new XElement("AcctNo", "XXXX" + card.Substring(card.Length - 4)),
                        new XElement("AuthCode", "LOADED"), new XElement("RefNo", (string)transaction.Element("InvoiceNo")),
                        new XElement("Amount", new XElement("Purchase", F(amount)), new XElement("Authorize", F(amount)), new XElement("Balance", F(balance)))));
                }
                case "Balance":
                    return Ledger.GetAvailable(card) is decimal available
                        ? Response("Approved", "AP", new XElement("TranResponse", new XElement("AcctNo", "XXXX" + card.Substring(card.Length - 4)), new XElement("Amount", new XElement("Balance", F(available)))))
                        : Response("Declined", "CARD NOT ACTIVE", null);
                default:
                    return Response("Error", "NOT SUPPORTED", null);
            }
        }

        private static XElement Response(string status, string text, XElement tranResponse)
        {
            return new XElement("RStream", new XElement("CmdResponse", new XElement("ResponseOrigin", "Processor"), new XElement("DSIXReturnCode", "000000"),
                new XElement("CmdStatus", status), new XElement("TextResponse", text)), tranResponse);
        }
    }
}
