// Stand-in for the DrameMex (Datawire) "rcService" SOAP host (an outside server) that
// Syrator.Gift.DrameMex calls through Syrator.Payment.DrameMex's rcService client: it unwraps the
// GMF message from the request's payload and answers a prepaid balance inquiry from the ledger
// (ending balance in cents); an unknown card gets GMF response code 116. A credit sale
// (Syrator.Credit.DrameMex) is authorized against the ledger, up to the card's available amount.
using System.Linq;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class DrameMexHost : LoopbackHttpHost
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Rc = "http://securetransport.dw/rcservice/soap";

        public CardLedger Ledger { get; } = new CardLedger();

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "text/xml; charset=utf-8";
            var request = XElement.Parse(body).Descendants().First(e => e.Name.LocalName == "Payload");
            var gmf = XElement.Parse(request.Value);
            string Value(string name) => gmf.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;

            var message = gmf.Elements().First();
            var answer = new XElement(message.Name.Namespace + message.Name.LocalName.Replace("Request", "Response"));
            XElement G(string name, params object[] content) => new XElement(message.Name.Namespace + name, content);
            var balance = Ledger.GetAvailable(Value("AcctNum"));
            if (Value("PymtType") == "C" && Value("TxnType") == "Sale")
            {
                var sale = Ledger.Authorize(Value("AcctNum"), CardLedger.ExpiryFromMonthYear(Value("CardExpiryDate")),
                    int.Parse(Value("TxnAmt")) / 100m, out var declineReason);
                answer.Add(sale == null
                    ? G("RespGrp", G("RespCode", "500"), G("ErrorData", declineReason))
                    : G("RespGrp", G("RespCode", "000"), G("AuthID", sale.AuthCode)));
                if (sale != null)
                    answer.Add(G("CommonGrp", G("STAN", Value("STAN")), G("TxnAmt", ((int)(sale.Amount * 100)).ToString())));
            }
            else if (Value("TxnType") != "Inquiry" || !balance.HasValue)
                answer.Add(G("RespGrp", G("RespCode", balance.HasValue ? "999" : "116")));
            else
                answer.Add(G("RespGrp", G("RespCode", "000")),
                    G("AddtlAmtGrp", G("AddAmt", ((int)(balance.Value * 100)).ToString()), G("AddAmtType", "EndingBal")));
            var reply = new XElement(gmf.Name, answer);

            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body",
                new XElement(Rc + "Response", new XAttribute("Version", "3"), new XElement(Rc + "Status", new XAttribute("StatusCode", "OK")),
                    new XElement(Rc + "TransactionResponse", new XElement(Rc + "ReturnCode", "000"),
                        new XElement(Rc + "Payload", new XAttribute("Encoding", "cdata"), reply.ToString(SaveOptions.DisableFormatting))))))
                .ToString(SaveOptions.DisableFormatting);
        }
    }
}
