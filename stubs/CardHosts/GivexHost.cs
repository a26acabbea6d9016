// Stand-in for the Givex gift card SOAP service (an outside server) that Syrator.Gift.Givex calls
// over HTTPS: balance (GetBalance), sale (RedeemForced: the card pays what it holds) and
// merchandise credit (MerchandiseCredit: the amount goes onto the card; a negative one takes it
// off). A card never loaded is not active; a card number failing its check digit is refused as an
// invalid card. A request with another token gets a GivexFaultMessage fault.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class GivexHost : LoopbackHttpsHost
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Global = "https://gapi.givex.com/1.0/types_global";
        private readonly string _token;

        public GivexHost(string token)
        {
            _token = token;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        protected override string Handle(string path, string soapAction, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            var call = XElement.Parse(body).Element(Soap + "Body").Elements().First();
            var ns = call.Name.Namespace; // the answer comes in the namespace the request was sent in
            string Value(string name) => (string)call.Element(name) ?? string.Empty;
            string F(decimal number) => number.ToString("F2", CultureInfo.InvariantCulture);
            var card = Value("givexNumber");
            var amount = decimal.TryParse(Value("amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0m;
            if ((string)call.Element("id")?.Element("token") != _token)
                return Fault("Invalid token");

            var balance = Ledger.GetAvailable(card);
            if (!CardLedger.PassesLuhn(card))
                return Fault("Invalid card number");
            XElement result;
            switch (call.Name.LocalName)
            {
                case "GetBalance":
                    if (!balance.HasValue)
                        return Fault("Card not active");
                    result = new XElement(ns + "Balance", new XElement("certBalance", F(balance.Value)));
                    break;
                case "RedeemForced":
                    var authorization = balance.HasValue ? Ledger.Authorize(card, null, amount, out var reason) : null;
                    if (authorization == null)
                        return Fault(balance.HasValue ? "Insufficient funds" : "Card not active");
                    result = new XElement(ns + "RedeemForcedResponse", new XElement("authCode", authorization.AuthCode),
                        new XElement("amount", F(authorization.Amount)), new XElement("certBalance", F(Ledger.GetAvailable(card).Value)));
                    break;
                case "MerchandiseCredit":
                    if (!balance.HasValue)
                        return Fault("Card not active");
                    result = new XElement(ns + "MerchandiseCreditResponse", new XElement("authCode", "C" + card.Substring(card.Length - 4)),
                        new XElement("certBalance", F(Ledger.Load(card, amount))));
                    break;
                default:
                    return Fault("Not supported");
            }

            return Envelope(result);
        }

        private static string Fault(string message) =>
            Envelope(new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", message),
                new XElement("detail", new XElement(Global + "GivexFaultMessage", new XElement("message", message)))));

        private static string Envelope(XElement content) =>
            new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content)).ToString(SaveOptions.DisableFormatting);
    }
}
