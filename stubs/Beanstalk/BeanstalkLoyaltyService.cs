// Stand-in for the Beanstalk loyalty web service that the single-use promotion providers of
// 174_PosSingleUsePromotions call (member offers and serialized coupons: inquire, finalize check,
// redeem, unredeem) and the loyalty plug-in 148 calls (identify member, redeem offers). A small HTTP server on loopback (HttpListener) with basic authentication,
// holding its members, offers and coupons in memory. Only the endpoints and fields the providers
// use are served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace Stubs.Beanstalk
{
    public class BeanstalkLoyaltyService : IDisposable
    {
        private class MemberOffer
        {
            public int MembersOfferId;
            public int OfferCode;
            public bool Redeemed;
        }

        private class Coupon
        {
            public int OfferCode;
            public bool Redeemed;
        }

        private readonly Dictionary<string, List<MemberOffer>> _memberOffers = new Dictionary<string, List<MemberOffer>>();
        private readonly Dictionary<string, Dictionary<string, object>> _members = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<string, Coupon> _coupons = new Dictionary<string, Coupon>();
        private readonly HashSet<string> _finalizedChecks = new HashSet<string>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer();
        private readonly string _authorization;
        private readonly Thread _thread;

        /// <summary>Starts the service on a free loopback port; clients authenticate with this user and password.</summary>
        public BeanstalkLoyaltyService(string username, string password)
        {
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Url => "http://127.0.0.1";

        public int Port { get; }

        public void AddMemberOffer(string loyaltyIdentifier, int membersOfferId, int offerCode)
        {
            lock (_memberOffers)
            {
                if (!_memberOffers.TryGetValue(loyaltyIdentifier, out var offers))
                {
                    _memberOffers[loyaltyIdentifier] = offers = new List<MemberOffer>();
                }

                offers.Add(new MemberOffer { MembersOfferId = membersOfferId, OfferCode = offerCode });
            }
        }

        /// <summary>A member that the loyalty identifier (phone or card) identifies.</summary>
        public void AddMember(string loyaltyIdentifier, int memberId, string firstName, string lastName, int points)
        {
            lock (_memberOffers)
            {
                _members[loyaltyIdentifier] = new Dictionary<string, object>
                {
                    { "member_id", memberId }, { "first_name", firstName }, { "last_name", lastName }, { "points", points }
                };
            }
        }

        public void AddCoupon(string barcode, int offerCode)
        {
            lock (_memberOffers)
            {
                _coupons[barcode] = new Coupon { OfferCode = offerCode };
            }
        }

        /// <summary>Check ids (order ids) whose finalization was posted.</summary>
        public IEnumerable<string> FinalizedChecks
        {
            get { lock (_memberOffers) { return _finalizedChecks.ToList(); } }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, new Dictionary<string, object> { { "ERROR", ex.Message } });
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            if (request.Headers["Authorization"] != _authorization)
            {
                Reply(context, 401, new Dictionary<string, object> { { "ERROR", "UNAUTHORIZED" } });
                return;
            }

            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            // Parameters come in the query string or, for PUT and POST, as a form body.
            var parameters = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.ContentType != null && request.ContentType.StartsWith("application/x-www-form-urlencoded"))
            {
                parameters.Add(HttpUtility.ParseQueryString(body));
            }

            var path = request.Url.AbsolutePath.TrimEnd('/');
            lock (_memberOffers)
            {
                var method = request.HttpMethod;
                if (method == "GET" && path == "/memberoffers/liveoffers")
                {
                    InquireMember(context, parameters["loyaltyIdentifier"]);
                }
                else if (method == "GET" && path == "/memberoffers/identifymember")
                {
                    IdentifyMember(context, parameters["loyaltyIdentifier"]);
                }
                else if (method == "POST" && path == "/checkfinalization")
                {
                    var check = _json.Deserialize<Dictionary<string, object>>(body);
                    _finalizedChecks.Add(Convert.ToString(check["ID"]));
                    Reply(context, 200, new Dictionary<string, object> { { "SUCCESS", "true" } });
                }
                else if (method == "PUT" && path == "/memberoffers/redeemed")
                {
                    var redeem = _json.Deserialize<Dictionary<string, object>>(body);
                    // The promotion providers send loyaltyIdentifier/membersOfferIds; the loyalty
                    // plug-in sends membersLoyaltyCardId/offers (all of them redeemed at once).
                    var single = redeem.ContainsKey("membersOfferIds");
                    var ids = ((System.Collections.IEnumerable)redeem[single ? "membersOfferIds" : "offers"]).Cast<object>().Select(Convert.ToInt32).ToList();
                    var member = Convert.ToString(redeem[single ? "loyaltyIdentifier" : "membersLoyaltyCardId"]);
                    if (!single && _memberOffers.TryGetValue(member, out var held) && ids.Count > 0 && ids.All(id => held.Any(o => o.MembersOfferId == id && !o.Redeemed)))
                    {
                        held.Where(o => ids.Contains(o.MembersOfferId)).ToList().ForEach(o => o.Redeemed = true);
                        Reply(context, 200, new Dictionary<string, object> { { "CUSTOM_MESSAGE", "REDEEMED_SUCCESS" } });
                    }
                    else
                    {
                        RedeemMemberOffer(context, member, ids.FirstOrDefault());
                    }
                }
                else if (method == "PUT" && path == "/memberoffers/unredeem")
                {
                    UnredeemMemberOffer(context, Convert.ToInt32(parameters["membersOfferId"]));
                }
                else if (method == "GET" && path.StartsWith("/serializedcoupons/"))
                {
                    InquireCoupon(context, path.Substring("/serializedcoupons/".Length));
                }
                else if (method == "PUT" && path == "/serializedcoupons/redeemed")
                {
                    var redeem = _json.Deserialize<Dictionary<string, object>>(body);
                    RedeemCoupon(context, Convert.ToString(redeem["barcode"]));
                }
                else if (method == "PUT" && path == "/serializedcoupons/unredeem")
                {
                    UnredeemCoupon(context, parameters["barcode"]);
                }
                else
                {
                    Reply(context, 404, new Dictionary<string, object> { { "ERROR", "NOT_FOUND" } });
                }
            }
        }

        private void InquireMember(HttpListenerContext context, string loyaltyIdentifier)
        {
            if (loyaltyIdentifier == null || !_memberOffers.TryGetValue(loyaltyIdentifier, out var offers))
            {
                Reply(context, 200, new Dictionary<string, object> { { "ERROR", "MEMBER_NOT_FOUND" } });
                return;
            }

            var liveOffers = offers.Where(o => !o.Redeemed)
                .Select(o => new Dictionary<string, object> { { "membersOfferId", o.MembersOfferId }, { "offerCode", o.OfferCode } })
                .ToList();
            Reply(context, 200, new Dictionary<string, object> { { "offers", liveOffers } });
        }

        private void IdentifyMember(HttpListenerContext context, string loyaltyIdentifier)
        {
            if (loyaltyIdentifier == null || !_members.TryGetValue(loyaltyIdentifier, out var member))
            {
                Reply(context, 200, new Dictionary<string, object> { { "ERROR", "MEMBER_NOT_FOUND" }, { "member_id", 0 } });
                return;
            }

            var reply = new Dictionary<string, object>(member);
            reply["offers"] = (_memberOffers.TryGetValue(loyaltyIdentifier, out var offers) ? offers : new List<MemberOffer>())
                .Where(o => !o.Redeemed)
                .Select(o => new Dictionary<string, object> { { "members_offer_id", o.MembersOfferId }, { "offer_code", o.OfferCode.ToString() }, { "msg", "Offer " + o.OfferCode } })
                .ToList();
            Reply(context, 200, reply);
        }

        private void RedeemMemberOffer(HttpListenerContext context, string loyaltyIdentifier, int membersOfferId)
        {
            if (!_memberOffers.TryGetValue(loyaltyIdentifier, out var offers))
            {
                Reply(context, 200, new Dictionary<string, object> { { "ERROR", "MEMBER_NOT_FOUND" } });
                return;
            }

            var offer = offers.FirstOrDefault(o => o.MembersOfferId == membersOfferId);
            if (offer == null)
            {
                Reply(context, 200, new Dictionary<string, object> { { "CUSTOM_MESSAGE", "MEMBER_OFFER_NOT_FOUND" } });
            }
            else if (offer.Redeemed)
            {
                Reply(context, 200, new Dictionary<string, object> { { "CUSTOM_MESSAGE", "REDEEMED_PREVIOUSLY" } });
            }
            else
            {
                offer.Redeemed = true;
                Reply(context, 200, new Dictionary<string, object> { { "CUSTOM_MESSAGE", "REDEEMED_SUCCESS" } });
            }
        }

        private void UnredeemMemberOffer(HttpListenerContext context, int membersOfferId)
        {
            var offer = _memberOffers.Values.SelectMany(o => o).FirstOrDefault(o => o.MembersOfferId == membersOfferId);
            if (offer == null)
            {
                Reply(context, 200, new Dictionary<string, object> { { "ERROR", "MEMBER_OFFER_NOT_FOUND" } });
            }
            else if (!offer.Redeemed)
            {
                Reply(context, 200, new Dictionary<string, object> { { "WARN", "MEMBER_OFFER_NOT_REDEEMED" } });
            }
            else
            {
                offer.Redeemed = false;
                Reply(context, 200, new Dictionary<string, object> { { "SUCCESS", "MEMBERS_OFFER_UNREDEEMED" } });
            }
        }

        private void InquireCoupon(HttpListenerContext context, string barcode)
        {
            if (!_coupons.TryGetValue(barcode, out var coupon))
            {
                Reply(context, 404, new Dictionary<string, object> { { "ERROR", "SERIALIZED_COUPON_NOT_FOUND" } });
            }
            else if (coupon.Redeemed)
            {
                Reply(context, 200, new Dictionary<string, object> { { "offerCode", coupon.OfferCode }, { "CUSTOM_MESSAGE", "COUPON_REDEEMED" } });
            }
            else
            {
                Reply(context, 200, new Dictionary<string, object> { { "offerCode", coupon.OfferCode } });
            }
        }

        private void RedeemCoupon(HttpListenerContext context, string barcode)
        {
            if (!_coupons.TryGetValue(barcode, out var coupon) || coupon.Redeemed)
            {
                Reply(context, 200, new Dictionary<string, object> { { "CUSTOM_MESSAGE", "SERIALIZED_COUPON_NOT_FOUND" } });
                return;
            }

            coupon.Redeemed = true;
            Reply(context, 200, new Dictionary<string, object> { { "CUSTOM_MESSAGE", "REDEEMED_SUCCESS" } });
        }

        private void UnredeemCoupon(HttpListenerContext context, string barcode)
        {
            if (barcode == null || !_coupons.TryGetValue(barcode, out var coupon))
            {
                Reply(context, 200, new Dictionary<string, object> { { "ERROR", "COUPON_OFFER_NOT_FOUND" } });
            }
            else if (!coupon.Redeemed)
            {
                Reply(context, 200, new Dictionary<string, object> { { "WARN", "COUPON_OFFER_NOT_REDEEMED" } });
            }
            else
            {
                coupon.Redeemed = false;
                Reply(context, 200, new Dictionary<string, object> { { "SUCCESS", "COUPON_OFFER_UNREDEEMED" } });
            }
        }

        private void Reply(HttpListenerContext context, int statusCode, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(_json.Serialize(body));
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
