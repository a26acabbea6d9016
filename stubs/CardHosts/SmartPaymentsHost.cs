// Stand-in for the card gateways' SOAP transaction web service that Syrator.Credit.GlobalPayments
// and Syrator.Credit.Hypercom call over HTTPS (outside servers): ProcessCreditCard and GetInfo.
// Sale and Auth run through a CardLedger (Result 0 approved; a decline is Result 5 with the
// reason), Void gives an authorization back by its PNRef, GetInfo "BatchInquiry" totals the
// approved, not voided authorizations in ExtData. Other credentials are refused.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class SmartPaymentsHost : LoopbackHttpsHost
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly string _userName;
        private readonly string _password;

        public SmartPaymentsHost(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        protected override string Handle(string path, string soapAction, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            var call = XElement.Parse(body).Element(Soap + "Body").Elements().First();
            var ns = call.Name.Namespace;
            string Value(string name) => (string)call.Element(ns + name) ?? string.Empty;

            XElement result;
            if (Value("UserName") != _userName || Value("Password") != _password)
                result = Result(ns, 3, "Invalid credentials");
            else if (call.Name.LocalName == "GetInfo")
            {
                var open = Ledger.Authorizations.Where(i => !i.Voided).ToList();
                var total = open.Sum(i => i.Amount).ToString("F2", CultureInfo.InvariantCulture);
                result = Result(ns, 0, "Approved");
                result.Add(new XElement(ns + "ExtData", $"Credit_Sale_Count={open.Count},Credit_Sale_Amount={total},Net_Amount={total}"));
            }
            else
            {
                var amount = decimal.TryParse(Value("Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0m;
                var card = Value("CardNum").Length > 0 ? Value("CardNum") : Value("MagData").TrimStart(';').Split('=')[0];
                switch (Value("TransType"))
                {
                    // Sale and Auth are booked alike here, as one ledger authorization. On a real
                    // card gateway a Sale is also captured for settlement, while an Auth only
                    // holds the amount until a later capture.
                    case "Sale":
                    case "Auth":
                    {
                        var authorization = Ledger.Authorize(card, CardLedger.ExpiryFromMonthYear(Value("ExpDate")), amount, out var reason);
                        result = authorization == null ? Result(ns, 5, reason) : Result(ns, 0, "Approved");
                        if (authorization != null)
                            result.Add(new XElement(ns + "AuthCode", authorization.AuthCode), new XElement(ns + "PNRef", authorization.Reference), new XElement(ns + "HostCode", "H" + authorization.Reference));
                        break;
                    }
                    case "Void":
                        result = Ledger.Void(Value("PNRef")) ? Result(ns, 0, "Approved") : Result(ns, 5, "Original transaction not found");
                        break;
                    default:
                        result = Result(ns, 5, "Not supported");
                        break;
                }
            }

            var response = new XElement(ns + (call.Name.LocalName + "Response"), new XElement(ns + (call.Name.LocalName + "Result"), result.Elements()));
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", response)).ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Result(XNamespace ns, int code, string message) =>
            new XElement("Result", new XElement(ns + "Result", code), new XElement(ns + "Message", message));
    }
}
