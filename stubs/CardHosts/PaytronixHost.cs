// Stand-in for the Paytronix REST API (an outside server) that Syrator.Gift.Paytronix calls at
// .../transaction/{request}.json: the wallet map (loadMap: one stored-value wallet), balance
// (balanceInquiry), sale (addRedeem redeeming from that wallet: the card pays what it holds) and
// its void (voidAddRedeem: the redeem its pxTransactionId names or, without one, the card's latest
// open redeem of the quantity sent goes back on the card; none is refused). A sale or void for a
// card number failing its check digit is refused as an invalid card.
// The guest service's accountInformation (a GET) answers a card's perks and stored-value balance.
// A request without the account's basic authentication gets response code 401.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Stubs.CardHosts
{
    public class PaytronixHost : LoopbackHttpHost
    {
        private const int StoredValueWallet = 7;
        private readonly string _authorization;
        private HttpListenerRequest _request;

        public PaytronixHost(string username, string password)
        {
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
        }

        public CardLedger Ledger { get; } = new CardLedger();

        private readonly Dictionary<string, List<int>> _perks = new Dictionary<string, List<int>>();

        /// <summary>A perk (by its code) that the guest account of this card holds.</summary>
        public void AddPerk(string cardNumber, int code)
        {
            if (!_perks.TryGetValue(cardNumber, out var codes))
                _perks[cardNumber] = codes = new List<int>();
            codes.Add(code);
        }

        protected override string HandleRequest(HttpListenerRequest request, string body, out string contentType)
        {
            _request = request;
            return base.HandleRequest(request, body, out contentType);
        }

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "application/json";
            if (_request.Headers["Authorization"] != _authorization)
                return Reply(401, "Unauthorized");

            if (path.EndsWith("/guest/accountInformation.json"))
                return AccountInformation(_request.QueryString["printedCardNumber"]);

            var request = JObject.Parse(body);
            var card = (string)request["cardInfo"]?["printedCardNumber"];
            var balance = card == null ? null : Ledger.GetAvailable(card);
            string F(decimal number) => number.ToString("F2", CultureInfo.InvariantCulture);
            switch (path.Split('/').Last())
            {
                case "loadMap.json":
                    return Reply(200, null, ("wallets", new JArray(new JObject { ["walletCode"] = StoredValueWallet, ["walletType"] = 4 })));
                case "balanceInquiry.json":
                    return balance.HasValue ? Reply(200, null, ("svCurrentBalance", F(balance.Value))) : Reply(404, "Card not found");
                case "addRedeem.json" when !CardLedger.PassesLuhn(card):
                case "voidAddRedeem.json" when !CardLedger.PassesLuhn(card):
                    return Reply(400, "Invalid card number");
                case "voidAddRedeem.json":
                {
                    var quantity = ((JArray)request["redeemWalletContents"]).Cast<JObject>().FirstOrDefault(i => (int)i["walletCode"] == StoredValueWallet)?["quantity"];
                    var redeemed = (string)request["pxTransactionId"] is string id && id.Length > 0 ? Ledger.Find(id)
                        : Ledger.Authorizations.Where(i => i.CardNumber == card && !i.Voided && quantity != null && i.Amount == (decimal)quantity).OrderBy(i => int.Parse(i.Reference)).LastOrDefault();
                    if (redeemed == null || redeemed.CardNumber != card || !Ledger.Void(redeemed.Reference))
                        return Reply(400, "Transaction not found");
                    return Reply(200, null, ("pxTransactionId", int.Parse(redeemed.Reference)), ("pxAuthCode", redeemed.AuthCode),
                        ("maskedCardNumber", card), ("svCurrentBalance", F(Ledger.GetAvailable(card).Value)), ("svTransactionAmount", F(redeemed.Amount)));
                }
                case "addRedeem.json":
                {
                    var redeem = ((JArray)request["redeemWalletContents"]).Cast<JObject>().FirstOrDefault(i => (int)i["walletCode"] == StoredValueWallet);
                    if (!balance.HasValue || redeem == null)
                        return Reply(404, "Card not found");
                    var authorization = Ledger.Authorize(card, null, (decimal)redeem["quantity"], out var reason);
                    if (authorization == null)
                        return Reply(400, reason);
                    return Reply(200, null, ("pxTransactionId", int.Parse(authorization.Reference)), ("pxAuthCode", authorization.AuthCode),
                        ("maskedCardNumber", card), ("svCurrentBalance", F(Ledger.GetAvailable(card).Value)), ("svTransactionAmount", F(-authorization.Amount)));
                }
                default:
                    return Reply(400, "Not supported");
            }
        }

        private string AccountInformation(string card)
        {
            var available = card == null ? null : Ledger.GetAvailable(card);
            if (!available.HasValue)
                return new JObject { ["result"] = "failure", ["errorCode"] = "no_such_card", ["errorMessage"] = "Card not found" }.ToString();
            _perks.TryGetValue(card, out var codes);
            var perks = new JArray((codes ?? new List<int>()).Select(code => new JObject { ["code"] = code }));
            return new JObject
            {
                ["result"] = "success",
                ["fields"] = new JObject { ["perks"] = perks },
                ["storedValueBalance"] = new JObject { ["balance"] = available.Value }
            }.ToString();
        }

        private static string Reply(int code, string message, params (string Name, JToken Value)[] values)
        {
            var reply = new JObject { ["responseCode"] = code, ["responseMessage"] = message ?? "OK" };
            foreach (var (name, value) in values)
                reply[name] = value;
            return reply.ToString();
        }
    }
}
