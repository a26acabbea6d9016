// Stand-in for the BraraVo PIN pad with its card host (a device) that the BraraVo payment-device
// driver (042) reaches through its SDK: Answer takes a TransRequest XML as the driver serializes it
// and gives the TransResponse XML the SDK would return. A sale (transaction type 01) charges the
// card presented at the PIN pad for the first TransactionTotal amount through a CardLedger (its
// TransactionIdentifier is the ledger's reference); a void (06) gives back the sale its
// OrigTransactionIdentifier names; response code 00000. A decline, a void naming no sale and
// other transaction types get response code 10025 and the reason as the response text.
using System.Globalization;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class BraraVoTerminal
    {
        private string _cardNumber;
        private string _cardTypeCode;

        public CardLedger Ledger { get; } = new CardLedger();

        /// <summary>The card the customer presents for the next sales, with the PIN pad's three-letter card code (e.g. "VIC").</summary>
        public void PresentCard(string cardNumber, string cardTypeCode)
        {
            _cardNumber = cardNumber;
            _cardTypeCode = cardTypeCode;
        }

        public string Answer(string requestXml)
        {
            var request = XElement.Parse(requestXml);
            string Value(string name) => request.Element(name)?.Value;
            var total = request.Element("TransAmountDetails")?.Element("TransactionTotal")?.Value?.Split('~')[0];
            decimal.TryParse(total, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);

            CardLedger.Authorization authorization = null;
            string declineReason = "NOT SUPPORTED";
            switch (Value("TransactionType"))
            {
                case "01":
                    authorization = Ledger.Authorize(_cardNumber, null, amount, out declineReason);
                    break;
                case "06":
                    var original = Ledger.Find(Value("OrigTransactionIdentifier"));
                    authorization = Ledger.Void(Value("OrigTransactionIdentifier")) ? original : null;
                    declineReason = "NO SUCH TRANSACTION";
                    break;
            }

            var detail = authorization == null
                ? new XElement("TransDetailData", new XElement("CardType", ""), new XElement("ResponseCode", "10025"), new XElement("TransactionResponseText", declineReason))
                : new XElement("TransDetailData",
                    new XElement("CardNumber", new string('*', authorization.CardNumber.Length - 4) + authorization.CardNumber.Substring(authorization.CardNumber.Length - 4)),
                    new XElement("CardType", _cardTypeCode),
                    new XElement("TransactionAmount", authorization.Amount.ToString("0.00", CultureInfo.InvariantCulture)),
                    new XElement("TipAmount", "0.00"),
                    new XElement("TransactionIdentifier", authorization.Reference),
                    new XElement("ResponseCode", "00000"),
                    new XElement("TransactionResponseText", "APPROVED"),
                    new XElement("ApprovalCode", authorization.AuthCode));
            return new XElement("TransResponse", new XElement("TransDetailsData", detail), new XElement("BatchNumber", "1"))
                .ToString(SaveOptions.DisableFormatting);
        }
    }
}
