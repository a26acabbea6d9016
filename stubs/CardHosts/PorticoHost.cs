// Stand-in for the Heartland Portico gateway (an outside server) that Syrator.Credit.Heartland and
// Syrator.Gift.Heartland call over HTTPS (SOAP, one DoTransaction operation): credit sale (the
// card's available amount caps it: a partial approval; an expired card is declined; a CVV or ZIP sent
// is checked against Cvv and Zip, giving the result codes M/N and Z/N), credit void
// by gateway transaction id (an unknown or voided one gets gateway code 3, invalid original
// transaction) and gift card balance and sale (in dollars, or in loyalty points from the Points
// ledger when the sale's Currency is POINTS; a card number failing its check digit gets code 3,
// invalid card). A header with another user name or password gets gateway code -2
// (authentication error).
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class PorticoHost : LoopbackHttpsHost
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Gateway = "http://Hps.Exchange.PosGateway";
        private readonly string _userName;
        private readonly string _password;
        private int _nextTransactionId = 1000;

        public PorticoHost(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        public CardLedger Points { get; } = new CardLedger();

        /// <summary>The card verification value and ZIP code the issuer holds for every card.</summary>
        public string Cvv { get; set; } = "123";

        public string Zip { get; set; } = "30301";

        protected override string Handle(string path, string soapAction, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            var request = XElement.Parse(body).Element(Soap + "Body").Elements().First();
            var ver10 = Child(request, "Ver10");
            var header = Child(ver10, "Header");
            var transactionId = _nextTransactionId++;
            if ((string)Child(header, "UserName") != _userName || (string)Child(header, "Password") != _password)
                return Reply(request, transactionId, -2, null);

            var transaction = Child(ver10, "Transaction").Elements().First();
            var block1 = Child(transaction, "Block1");
            var amount = decimal.Parse((string)Child(block1, "Amt") ?? "0", CultureInfo.InvariantCulture);
            string F(decimal number) => number.ToString("F2", CultureInfo.InvariantCulture);
            XElement G(string name, object value) => new XElement(Gateway + name, value);
            switch (transaction.Name.LocalName)
            {
                case "CreditSale":
                {
                    var manual = Child(Child(block1, "CardData"), "ManualEntry");
                    var expiry = Child(manual, "ExpYear") != null ? new System.DateTime((int)Child(manual, "ExpYear"), (int)Child(manual, "ExpMonth"), 1) : (System.DateTime?)null;
                    var authorization = Ledger.Authorize((string)Child(manual, "CardNbr"), expiry, amount, out var reason);
                    var cvv = (string)Child(manual, "CVV2");
                    var zip = (string)Child(Child(block1, "CardHolderData"), "CardHolderZip");
                    if (authorization == null)
                        return Reply(request, transactionId, 0, G("CreditSaleRsp", new object[] { G("RspCode", "51"), G("RspText", reason) }));
                    return Reply(request, int.Parse(authorization.Reference), 0, G("CreditSaleRsp", new object[] {
                        G("RspCode", authorization.Amount < amount ? "10" : "00"), G("RspText", "APPROVAL"), G("AuthCode", authorization.AuthCode),
                        zip == null ? null : G("AVSRsltCode", zip == Zip ? "Z" : "N"), cvv == null ? null : G("CVVRsltCode", cvv == Cvv ? "M" : "N"),
                        G("AuthAmt", F(authorization.Amount)), G("RefNbr", "R" + authorization.Reference) }));
                }
                case "CreditVoid":
                    return Ledger.Void((string)Child(transaction, "GatewayTxnId"))
                        ? Reply(request, transactionId, 0, G("CreditVoidRsp", new object[] { G("RspCode", "00"), G("RspText", "APPROVAL") }))
                        : Reply(request, transactionId, 3, null);
                case "GiftCardBalance":
                {
                    var card = (string)Child(Child(block1, "CardData"), "CardNbr");
                    var balance = Ledger.GetAvailable(card);
                    var points = Points.GetAvailable(card);
                    return Reply(request, transactionId, 0, G("GiftCardBalance", balance.HasValue || points.HasValue
                        ? new object[] { G("RspCode", 0), balance.HasValue ? G("BalanceAmt", F(balance.Value)) : null, points.HasValue ? G("PointsBalanceAmt", F(points.Value)) : null }
                        : new object[] { G("RspCode", 8), G("RspText", "Inactive card") }));
                }
                case "GiftCardSale":
                {
                    var card = (string)Child(Child(block1, "CardData"), "CardNbr");
                    var ledger = (string)Child(block1, "Currency") == "POINTS" ? Points : Ledger;
                    if (!CardLedger.PassesLuhn(card))
                        return Reply(request, transactionId, 0, G("GiftCardSale", new object[] { G("RspCode", 3), G("RspText", "Invalid card") }));
                    if (!ledger.GetAvailable(card).HasValue)
                        return Reply(request, transactionId, 0, G("GiftCardSale", new object[] { G("RspCode", 8), G("RspText", "Inactive card") }));
                    var authorization = ledger.Authorize(card, null, amount, out _);
                    if (authorization == null)
                        return Reply(request, transactionId, 0, G("GiftCardSale", new object[] { G("RspCode", 5), G("RspText", "Insufficient funds") }));
                    return Reply(request, int.Parse(authorization.Reference), 0, G("GiftCardSale", new object[] {
                        G("RspCode", authorization.Amount < amount ? 13 : 0), G("AuthCode", authorization.AuthCode),
                        G("BalanceAmt", F(ledger.GetAvailable(card).Value)), G("SplitTenderBalanceDueAmt", F(amount - authorization.Amount)) }));
                }
                default:
                    return Reply(request, transactionId, 1, null);
            }
        }

        private static XElement Child(XElement parent, string name) => parent?.Elements().FirstOrDefault(e => e.Name.LocalName == name);

        // The answer's root comes in the namespace the request's root was sent in.
        private static string Reply(XElement request, int transactionId, int gatewayCode, XElement item) =>
            new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body",
                new XElement(request.Name.Namespace + "PosResponse", new XElement(Gateway + "Ver10",
                    new XElement(Gateway + "Header", new XElement(Gateway + "GatewayTxnId", transactionId), new XElement(Gateway + "GatewayRspCode", gatewayCode)),
                    new XElement(Gateway + "Transaction", item))))).ToString(SaveOptions.DisableFormatting);
    }
}
