// Stand-in for the In-Store Frontend Service's (ISFS) customers and loyalty (117/119), beside
// InStoreFrontendServiceStandIn: it keeps the customers it is given (contract JSON, by Id) and
// answers customers/{id}, customers?accountnumber=, ?emailaddress= and ?searchtext=&rowCount= (first
// or last name, e-mail address, account number or a phone number containing the text) from them,
// and takes a customer posted to customers (an update) in place of the one it holds (404 for an
// unknown one). A customer's order history (customers/{id}/orders and /activity) is the one it was
// given, the most recent first for sort 1 (close time), limited to maxcount. It keeps the loyalty
// activity posted to customers/{id}/loyaltyActivity (result code 1002 for an unknown customer, 1001
// for a disabled one) and removes an order's (DELETE customers/loyaltyactivity?OrderId=; 1003 for an
// order with none), serves the loyalty summary it was given for a customer, and the customer's
// loyalty awards (the redeemed ones only when asked), which it redeems once each
// (customers/loyaltyAwards/redeem: result code 1001 for one already redeemed, 404 for an unknown one).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        /// <summary>The customers the service holds (contract Customer JSON), by id.</summary>
        public ConcurrentDictionary<Guid, JObject> Customers { get; } = new ConcurrentDictionary<Guid, JObject>();

        /// <summary>Each customer's order history (HistoricalOrder JSON with its $type), by customer id.</summary>
        public ConcurrentDictionary<Guid, JArray> CustomerOrders { get; } = new ConcurrentDictionary<Guid, JArray>();

        /// <summary>Each customer's loyalty activity summary (contract LoyaltyActivitySummary JSON), by customer id.</summary>
        public ConcurrentDictionary<Guid, JObject> LoyaltySummaries { get; } = new ConcurrentDictionary<Guid, JObject>();

        /// <summary>The loyalty awards (contract LoyaltyAward JSON, with its CustomerId), by id.</summary>
        public ConcurrentDictionary<int, JObject> LoyaltyAwards { get; } = new ConcurrentDictionary<int, JObject>();

        /// <summary>The loyalty activity posted (contract LoyaltyActivity JSON), in order.</summary>
        public ConcurrentQueue<JObject> LoyaltyActivities { get; private set; } = new ConcurrentQueue<JObject>();

        private int HandleCustomers(HttpListenerRequest request, string resource, string body, ref object data, ref string message, ref int? resultCode)
        {
            var query = request.QueryString;
            if (resource == "customers" && request.HttpMethod == "GET")
            {
                var text = query["searchtext"];
                var found = Customers.Values.Where(c => query["accountnumber"] != null ? (string)c["AccountNumber"] == query["accountnumber"]
                    : query["emailaddress"] != null ? string.Equals((string)c["EmailAddress"], query["emailaddress"], StringComparison.OrdinalIgnoreCase)
                    : new[] { c["FirstName"], c["LastName"], c["EmailAddress"], c["AccountNumber"] }.Concat(c["PhoneNumbers"]?.Select(p => p["Number"]) ?? Enumerable.Empty<JToken>())
                        .Any(v => ((string)v)?.IndexOf(text ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
                if (text == null)
                {
                    data = found.FirstOrDefault();
                    return data == null ? 404 : 200;
                }

                data = new JArray(found.Take(int.Parse(query["rowCount"] ?? "0") > 0 ? int.Parse(query["rowCount"]) : found.Count));
                return 200;
            }

            if (resource == "customers" && request.HttpMethod == "POST")
            {
                var customer = JObject.Parse(body);
                var id = (Guid)customer["Id"];
                if (!Customers.ContainsKey(id))
                    return 404;

                Customers[id] = customer;
                return 200;
            }

            if (resource.Equals("customers/loyaltyactivity", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "DELETE")
            {
                var orderId = long.Parse(query["OrderId"]);
                lock (LoyaltyActivities)
                {
                    var kept = LoyaltyActivities.Where(a => (long?)a["OrderLoyaltyActivity"]?["OrderId"] != orderId).ToList();
                    if (kept.Count == LoyaltyActivities.Count)
                    {
                        resultCode = 1003;
                        message = "Order not found.";
                        return 400;
                    }

                    LoyaltyActivities = new ConcurrentQueue<JObject>(kept);
                }
                return 200;
            }

            if (resource == "customers/loyaltyAwards/redeem" && request.HttpMethod == "POST")
            {
                var redemption = JObject.Parse(body);
                if (!LoyaltyAwards.TryGetValue((int)redemption["AwardId"], out var award))
                    return 404;

                lock (award)
                {
                    if ((bool?)award["Redeemed"] == true)
                    {
                        resultCode = 1001;
                        message = "Loyalty award already redeemed.";
                        return 400;
                    }

                    award["Redeemed"] = true;
                    award["RedeemedValue"] = redemption["Value"];
                    award["Redemptions"] = new JArray(redemption);
                }
                return 200;
            }

            var customerResource = Regex.Match(resource, @"^customers/([0-9a-fA-F-]{36})(/[A-Za-z]+)?$");
            if (!customerResource.Success)
                return 0;

            var customerId = Guid.Parse(customerResource.Groups[1].Value);
            Customers.TryGetValue(customerId, out var held);
            switch (customerResource.Groups[2].Value.ToLowerInvariant())
            {
                case "" when request.HttpMethod == "GET" && held != null:
                    data = held;
                    return 200;
                case "/orders" when request.HttpMethod == "GET":
                case "/activity" when request.HttpMethod == "GET":
                    IEnumerable<JObject> orders = (CustomerOrders.TryGetValue(customerId, out var history) ? history : new JArray()).Children<JObject>();
                    if (query["sort"] == "1")
                        orders = orders.OrderByDescending(o => (DateTime?)o["CloseTime"]);
                    var maxCount = int.Parse(query["maxcount"] ?? "0");
                    data = new JArray(maxCount > 0 ? orders.Take(maxCount) : orders).ToString(Formatting.None);
                    return 200;
                case "/loyaltyactivity" when request.HttpMethod == "POST":
                    if (held == null || (bool?)held["IsDisabled"] == true)
                    {
                        resultCode = held == null ? 1002 : 1001;
                        message = held == null ? "Customer not found." : "Customer disabled.";
                        return 400;
                    }

                    var activity = JObject.Parse(body);
                    activity["CustomerId"] = customerId;
                    LoyaltyActivities.Enqueue(activity);
                    return 200;
                case "/loyaltyactivity" when request.HttpMethod == "GET" && LoyaltySummaries.TryGetValue(customerId, out var summary):
                    data = summary;
                    return 200;
                case "/loyaltyawards" when request.HttpMethod == "GET":
                    var includeRedeemed = string.Equals(query["includeRedeemedRewards"], "true", StringComparison.OrdinalIgnoreCase);
                    data = new JArray(LoyaltyAwards.Values.Where(a => (Guid)a["CustomerId"] == customerId && (includeRedeemed || (bool?)a["Redeemed"] != true)));
                    return 200;
            }

            return 0;
        }
    }
}
