// Stand-in for the WorldPay Lynk gateway (an outside server): answers the name=value&... form
// posts of Syrator.Credit.WorldPay and Syrator.Gift.WorldPay. Sales, authorizations and gift
// redemptions run through a CardLedger (partial approvals flagged with PartialAuthIndicator=1);
// gift activation and add value load the card; balance reads it; voids and cancels (by OrderId)
// give the amount back, and one naming no open order is refused.
// A request for another merchant id is refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Stubs.CardHosts
{
    public class WorldPayLynkHost : LoopbackHttpHost
    {
        private readonly string _merchantId;

        public WorldPayLynkHost(string merchantId)
        {
            _merchantId = merchantId;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "application/x-www-form-urlencoded";
            var request = body.Split('&').Select(i => i.Split(new[] { '=' }, 2)).ToDictionary(i => i[0], i => i.Length > 1 ? i[1] : string.Empty);
            string Value(string name) => request.TryGetValue(name, out var value) ? value : null;

            if (Value("MerchantId") != _merchantId)
                return Reply(2, ("ErrorCode", "ERROR_INVALID_MERCHANT"), ("ErrorMsg", "Unknown merchant"));

            var card = Value("CardNumber") ?? TrackNumber(Value("Track"));
            var amount = decimal.TryParse(Value("Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0m;
            switch (Value("SvcType"))
            {
                case "Sale":
                case "Authorize":
                case "GiftRedeem":
                {
                    var authorization = Ledger.Authorize(card, CardLedger.ExpiryFromMonthYear(Value("ExpirationDate")), amount, out var reason);
                    if (authorization == null)
                        return Reply(1, ("ErrorCode", "ERROR_AUTH_DECLINED"), ("ErrorMsg", reason));

                    var pairs = new List<(string, string)>
                    {
                        ("ApprovalCode", authorization.AuthCode), ("OrderId", authorization.Reference),
                        ("AuthAmount", authorization.Amount.ToString("F2", CultureInfo.InvariantCulture)),
                        ("PartialAuthIndicator", authorization.Amount < amount ? "1" : "0"),
                    };
                    if (Ledger.GetAvailable(card) is decimal balance)
                        pairs.Add((Value("SvcType") == "GiftRedeem" ? "Balance" : "CardBal", balance.ToString("F2", CultureInfo.InvariantCulture)));
                    return Reply(0, pairs.ToArray());
                }
                case "GiftActivation":
                case "GiftAddValue":
                    return Reply(0, ("ApprovalCode", "L" + card.Substring(card.Length - 4)), ("Balance", Ledger.Load(card, amount).ToString("F2", CultureInfo.InvariantCulture)));
                case "GiftBalance":
                    return Ledger.GetAvailable(card) is decimal available
                        ? Reply(0, ("Balance", available.ToString("F2", CultureInfo.InvariantCulture)))
                        : Reply(1, ("ErrorCode", "ERROR_GIFTTX_DECLINED"), ("ErrorMsg", "Card not active"));
                case "GiftVoid":
                case "GiftVoidSale":
                case "Cancel":
                    return Ledger.Void(Value("OrderId"))
                        ? Reply(0)
                        : Reply(1, ("ErrorCode", "ERROR_ORDER_NOT_FOUND"), ("ErrorMsg", "No such order"));
                default:
                    return Reply(2, ("ErrorCode", "ERROR_NOT_SUPPORTED"), ("ErrorMsg", "Service not supported"));
            }
        }

        /// <summary>
        /// The account number from ";PAN=YYMM...?" or "%B...?;PAN=...?" track data.
        /// </summary>
        private static string TrackNumber(string track)
        {
            if (string.IsNullOrEmpty(track))
                return null;
            var track2 = track.Substring(track.IndexOf(';') + 1);
            return track2.Split('=')[0];
        }

        private static string Reply(int status, params (string Name, string Value)[] pairs)
        {
            return string.Join("&", new[] { "TransactionStatus=" + status }.Concat(pairs.Select(i => i.Name + "=" + i.Value)));
        }
    }
}
