// Stand-in for the Vantiv 610 host (an outside server): answers the fixed-width messages that
// Syrator.Credit.Vantiv and Syrator.Gift.Vantiv post ("BT" + length header, then the 610
// message). Sales and gift purchases run through a CardLedger; gift activation, reload and
// refund load the card; a balance inquiry reads it. Approvals carry the authorized amount and
// balance in the additional amounts records; a decline is an error message (bit map 99). A
// reversal (0400, which carries no amount) voids the authorization that its original retrieval
// reference number (group G014) names, when the account it sends is that card's, or, without one
// (a timed-out request's reversal), the authorization of that card and STAN; any other is refused. A request whose basic credentials don't match is refused.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.CardHosts
{
    public class VantivHost : LoopbackHttpHost
    {
        private const char RecordSeparator = (char)0x1E;
        private const char GroupSeparator = (char)0x1D;
        private readonly string _credentials;
        private readonly System.Collections.Generic.Dictionary<string, string> _byCardAndStan = new System.Collections.Generic.Dictionary<string, string>();

        public VantivHost(string username, string password)
        {
            _credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + password));
        }

        public CardLedger Ledger { get; } = new CardLedger();

        public string LastAuthorization { get; private set; }

        protected override string HandleRequest(System.Net.HttpListenerRequest request, string body, out string contentType)
        {
            LastAuthorization = request.Headers["Authorization"];
            return base.HandleRequest(request, body, out contentType);
        }

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "text/plain";
            var message = body.Substring(21);
            var mti = message.Substring(9, 4);
            var reply = mti.Substring(0, 2) + (char)(mti[2] + 1) + mti[3];
            // A reversal has the account number (19) where the others have the processing code
            // and amount, then the transmission time; the STAN follows.
            var reversal = mti == "0400";
            var stan = message.Substring(reversal ? 44 : 40, 6);

            if (!string.Equals(LastAuthorization, "basic " + _credentials, StringComparison.OrdinalIgnoreCase))
                return Error(reply, stan, "INVALID CREDENTIALS");

            if (reversal)
            {
                var original = Regex.Match(message, @"G014(\d{9})");
                var accountSent = message.Substring(15, 19).Trim().TrimStart('X');
                var reversed = Ledger.Find(original.Success ? int.Parse(original.Groups[1].Value).ToString()
                    : _byCardAndStan.TryGetValue(accountSent + "/" + stan, out var byStan) ? byStan : null);
                if (reversed == null || !reversed.CardNumber.EndsWith(accountSent) || !Ledger.Void(reversed.Reference))
                    return Error(reply, stan, "NO SUCH TRANSACTION");
                return Approval(reply, message.Substring(13, 2), "000000", stan, reversed.Reference, reversed.AuthCode);
            }

            var processingCode = message.Substring(15, 6);
            var amount = int.Parse(message.Substring(21, 9)) / 100m;

            var account = Regex.Match(message, @"(\d{12,19})=(\d{4})");
            var card = account.Success ? account.Groups[1].Value : null;
            var expiry = account.Success ? CardLedger.ExpiryFromMonthYear(account.Groups[2].Value.Substring(2) + account.Groups[2].Value.Substring(0, 2)) : null;
            var isGift = processingCode.StartsWith("6");

            switch (processingCode.Substring(0, 2))
            {
                case "00":
                case "52":
                case "62":
                {
                    var authorization = Ledger.Authorize(card, expiry, amount, out var reason);
                    if (authorization == null)
                        return Error(reply, stan, reason);
                    _byCardAndStan[card + "/" + stan] = authorization.Reference;
                    var balance = Ledger.GetAvailable(card);
                    var approval = Approval(reply, isGift ? "80" : "22", processingCode, stan, authorization.Reference, authorization.AuthCode);
                    return isGift
                        ? approval + Amounts(balance ?? 0, authorization.Amount)
                        : approval + RecordSeparator + "R007" + Amount("03", authorization.Amount) + (balance.HasValue ? Amount("02", balance.Value) : string.Empty) + GroupSeparator;
                }
                case "61":
                case "63":
                case "64":
                {
                    var balance = Ledger.Load(card, amount);
                    return Approval(reply, "80", processingCode, stan, "0", "LOADED") + Amounts(balance, amount);
                }
                case "67":
                {
                    var balance = Ledger.GetAvailable(card);
                    if (balance == null)
                        return Error(reply, stan, "CARD NOT ACTIVE");
                    return Header() + reply + "80" + processingCode + ((int)(balance.Value * 100)).ToString("D9") + Time() + stan
                        + "0".PadLeft(8, '0') + "000000" + "00" + " " + new string(' ', 15) + new string(' ', 4) + new string(' ', 16)
                        + "000001" + "0" + "GIFT" + new string(' ', 16);
                }
                default:
                    return Error(reply, stan, "NOT SUPPORTED");
            }
        }

        private static string Header() => "000    000" + new string(' ', 15);

        private static string Time() => DateTime.Now.ToString("MMddyyHHmm");

        private static string Approval(string mti, string bitmap, string processingCode, string stan, string reference, string authCode)
        {
            return Header() + mti + bitmap + processingCode + Time() + stan + reference.PadLeft(8, '0') + authCode.PadLeft(6).Substring(0, 6)
                + "00" + " " + new string(' ', 15) + new string(' ', 4) + new string(' ', 16) + "000001" + "0" + "VANT" + new string(' ', 16);
        }

        /// <summary>
        /// One 20-character additional amounts record: type, account type, currency, sign, cents.
        /// </summary>
        private static string Amount(string accountType, decimal amount) => "00" + accountType + "840" + (amount < 0 ? "D" : "C") + ((long)Math.Abs(amount * 100)).ToString("D12");

        /// <summary>
        /// The gift approval's fixed block of six records: balance, authorized amount, then unused ones.
        /// </summary>
        private static string Amounts(decimal balance, decimal authorized)
        {
            var block = Amount("02", balance) + Amount("03", authorized);
            for (var i = 0; i < 4; i++)
                block += Amount("01", 0);
            return block;
        }

        private static string Error(string mti, string stan, string text)
        {
            return Header() + mti + "99" + stan + "05" + " " + new string(' ', 15) + new string(' ', 4) + new string(' ', 16)
                + text.PadRight(20).Substring(0, 20) + "051" + new string(' ', 16);
        }
    }
}
