// Stand-in for the Valutec gift card web service (an outside server) that Syrator.Gift.Valutec
// calls over HTTPS: balance, sale (the card pays what it holds, CardAmountUsed), activation (loads
// the card), add value (loads an active card; a negative amount takes value off), cash out
// (empties the card) and void. A card number failing its check digit is refused as an invalid card.
// Requests with another client key are refused.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class ValutecHost : LoopbackHttpsHost
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly string _clientKey;

        public ValutecHost(string clientKey)
        {
            _clientKey = clientKey;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        protected override string Handle(string path, string soapAction, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            var call = XElement.Parse(body).Element(Soap + "Body").Elements().First();
            var ns = call.Name.Namespace;
            string Value(string name) => (string)call.Element(ns + name) ?? string.Empty;
            string F(decimal number) => number.ToString("F2", CultureInfo.InvariantCulture);
            var card = Value("CardNumber").Split('=')[0];
            var amount = decimal.TryParse(Value("Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0m;

            XElement[] result;
            if (Value("ClientKey") != _clientKey)
                result = Declined(ns, "Invalid client key");
            else if (!CardLedger.PassesLuhn(card))
                result = Declined(ns, "Invalid card number");
            else
            {
                var balance = Ledger.GetAvailable(card);
                switch (call.Name.LocalName)
                {
                    case "Transaction_CardBalance":
                        result = balance.HasValue ? Approved(ns, "B" + card.Substring(card.Length - 4), ("Balance", F(balance.Value))) : Declined(ns, "Card not active");
                        break;
                    case "Transaction_Sale":
                    {
                        var authorization = balance.HasValue ? Ledger.Authorize(card, null, amount, out var reason) : null;
                        result = authorization == null
                            ? Declined(ns, balance.HasValue ? "Insufficient funds" : "Card not active")
                            : Approved(ns, authorization.AuthCode, ("Balance", F(Ledger.GetAvailable(card).Value)), ("CardAmountUsed", F(authorization.Amount)));
                        break;
                    }
                    case "Transaction_AddValue" when !balance.HasValue:
                        result = Declined(ns, "Card not active");
                        break;
                    case "Transaction_ActivateCard":
                    case "Transaction_AddValue":
                        result = Approved(ns, "L" + card.Substring(card.Length - 4), ("Balance", F(Ledger.Load(card, amount))));
                        break;
                    case "Transaction_CashOut":
                        result = balance.HasValue ? Approved(ns, "C" + card.Substring(card.Length - 4), ("Refund", F(balance.Value)), ("Balance", F(Ledger.Load(card, -balance.Value)))) : Declined(ns, "Card not active");
                        break;
                    case "Transaction_Void":
                        result = Ledger.Void(Value("RequestAuthCode").TrimStart('A')) ? Approved(ns, Value("RequestAuthCode")) : Declined(ns, "Nothing to void");
                        break;
                    default:
                        result = Declined(ns, "Not supported");
                        break;
                }
            }

            var response = new XElement(ns + (call.Name.LocalName + "Response"), new XElement(ns + (call.Name.LocalName + "Result"), result));
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", response)).ToString(SaveOptions.DisableFormatting);
        }

        private static XElement[] Approved(XNamespace ns, string authorizationCode, params (string Name, string Value)[] values) =>
            new[] { new XElement(ns + "Authorized", "true"), new XElement(ns + "AuthorizationCode", authorizationCode) }
                .Concat(values.Select(i => new XElement(ns + i.Name, i.Value))).ToArray();

        private static XElement[] Declined(XNamespace ns, string message) =>
            new[] { new XElement(ns + "Authorized", "false"), new XElement(ns + "ErrorMsg", message) };
    }
}
