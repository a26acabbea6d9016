// Stand-in for the In-Store Frontend Service (ISFS, 117/119), its house accounts, bank deposits and
// single-use promotion lookups. It keeps the house accounts it was given by number
// (houseAccounts/{number}; 404 for an unknown one) and their charges (POST
// houseAccounts/{number}/charge adds to the balance, result code 1001 past an enforced limit, 1003 on an inactive account;
// DELETE houseAccounts/houseAccountCharges?orderId=&paymentId= takes the charge back off), the
// location's bank deposits (PUT deposits keeps one, numbered after the others when it has no id;
// GET deposits/{id} or deposits?businessDateFrom=&businessDateTo=; DELETE deposits with their ids
// in the body), and answers singleUsePromotions?code= with the promotion of a code it keeps
// (none for an unknown code, result code 1001 for a redeemed one) and
// singleUsePromotions/unredeem by making a redeemed code redeemable again.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        private readonly ConcurrentDictionary<string, int> _promotionIds = new ConcurrentDictionary<string, int>();

        /// <summary>The house accounts the service holds (the contract's HouseAccount), by number.</summary>
        public ConcurrentDictionary<string, JObject> HouseAccounts { get; } = new ConcurrentDictionary<string, JObject>();

        /// <summary>The charges taken on the house accounts (HouseAccountCharge, with its account's Number).</summary>
        public ConcurrentQueue<JObject> HouseAccountCharges { get; private set; } = new ConcurrentQueue<JObject>();

        /// <summary>The location's bank deposits (the contract's Deposit), by id.</summary>
        public ConcurrentDictionary<int, JObject> Deposits { get; } = new ConcurrentDictionary<int, JObject>();

        /// <summary>A single-use promotion code for the promotion, which can be redeemed once.</summary>
        public void AddPromotionCode(string code, int promotionId)
        {
            AddPromotionCode(code);
            _promotionIds[code] = promotionId;
        }

        private int? HandlePayments(HttpListenerRequest request, string resource, string body, ref object data, ref string message, ref int? resultCode)
        {
            var houseAccount = Regex.Match(resource, @"^houseAccounts/([^/]+)(/charge)?$");
            if (resource == "houseAccounts/houseAccountCharges" && request.HttpMethod == "DELETE")
            {
                var orderId = long.Parse(request.QueryString["orderId"], CultureInfo.InvariantCulture);
                var paymentId = int.Parse(request.QueryString["paymentId"], CultureInfo.InvariantCulture);
                lock (HouseAccounts)
                {
                    var charge = HouseAccountCharges.FirstOrDefault(c => (long)c["OrderId"] == orderId && (int)c["PaymentId"] == paymentId);
                    if (charge == null)
                    {
                        message = "House account charge not found.";
                        return 404;
                    }

                    var account = HouseAccounts[(string)charge["Number"]];
                    account["Balance"] = (decimal)account["Balance"] - (decimal)charge["Amount"];
                    HouseAccountCharges = new ConcurrentQueue<JObject>(HouseAccountCharges.Where(c => c != charge));
                }
                return 200;
            }

            if (houseAccount.Success && HouseAccounts.TryGetValue(houseAccount.Groups[1].Value, out var found))
            {
                if (!houseAccount.Groups[2].Success && request.HttpMethod == "GET")
                {
                    data = found;
                    return 200;
                }

                if (houseAccount.Groups[2].Success && request.HttpMethod == "POST")
                {
                    var charge = JObject.Parse(body);
                    lock (HouseAccounts)
                    {
                        if ((bool?)found["IsActive"] == false)
                        {
                            resultCode = 1003;
                            message = "House account charge not authorized.";
                            return 400;
                        }

                        var balance = (decimal)found["Balance"] + (decimal)charge["Amount"];
                        if ((bool?)found["EnforceLimit"] == true && (decimal?)found["Limit"] is decimal limit && balance > limit)
                        {
                            resultCode = 1001;
                            message = "House account limit exceeded.";
                            return 400;
                        }

                        found["Balance"] = balance;
                        charge["Number"] = found["Number"];
                        HouseAccountCharges.Enqueue(charge);
                    }
                    return 200;
                }
            }

            if (resource == "deposits" && request.HttpMethod == "PUT")
            {
                var deposit = JObject.Parse(body);
                lock (Deposits)
                {
                    if ((int)deposit["Id"] == 0)
                    {
                        deposit["Id"] = Deposits.Keys.DefaultIfEmpty().Max() + 1;
                    }

                    Deposits[(int)deposit["Id"]] = deposit;
                }
                return 200;
            }

            if (resource == "deposits" && request.HttpMethod == "DELETE")
            {
                foreach (var id in JArray.Parse(body))
                {
                    Deposits.TryRemove((int)id, out _);
                }
                return 200;
            }

            var singleDeposit = Regex.Match(resource, @"^deposits/(\d+)$");
            if (singleDeposit.Success && request.HttpMethod == "GET" && Deposits.TryGetValue(int.Parse(singleDeposit.Groups[1].Value), out var deposited))
            {
                data = deposited;
                return 200;
            }

            if (resource == "deposits" && request.HttpMethod == "GET")
            {
                // The terminal sends the dates in its culture's short date pattern.
                var from = DateTime.Parse(request.QueryString["businessDateFrom"], CultureInfo.CurrentCulture);
                var to = DateTime.Parse(request.QueryString["businessDateTo"], CultureInfo.CurrentCulture);
                data = Deposits.Values.Where(d => ((DateTime)d["BusinessDate"]).Date >= from && ((DateTime)d["BusinessDate"]).Date <= to).OrderBy(d => (int)d["Id"]).ToList();
                return 200;
            }

            if (resource == "singleUsePromotions" && request.HttpMethod == "GET")
            {
                var code = request.QueryString["code"];
                if (code != null && _promotionCodes.TryGetValue(code, out var redeemed) && redeemed.HasValue)
                {
                    resultCode = 1001;
                    message = "Promotion code already redeemed.";
                    return 400;
                }

                data = code != null && _promotionIds.TryGetValue(code, out var promotionId) ? promotionId : (int?)null;
                return 200;
            }

            if (resource == "singleUsePromotions/unredeem" && request.HttpMethod == "POST")
            {
                var code = (string)JObject.Parse(body)["Code"];
                if (code == null || !_promotionCodes.ContainsKey(code))
                {
                    message = "Promotion code not found.";
                    return 404;
                }

                _promotionCodes[code] = null;
                return 200;
            }

            return null;
        }
    }
}
