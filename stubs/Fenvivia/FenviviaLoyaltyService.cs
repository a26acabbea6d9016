// Stand-in for the FENVIVIA LPE gateway web service that the FENVIVIA loyalty plug-in (153) calls
// through its SOAP client (ProcessMessage, SOAP 1.1, tempuri.org): a small HTTP server on loopback
// (HttpListener) that reads the LoyaltyMessages XML of each message and answers it with the same
// XML, its TransactionRequest holding a Response. Members (points and other accounts, segments),
// item promotions and completed transactions are kept in memory: a balance inquiry (type 1) and a
// transaction (type 2) price the redemption asked for, a completion (type 3) records the points
// redeemed and earned, a void (type 4) takes a completed transaction back. Only the elements and
// attributes the plug-in sends and reads are served.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.Fenvivia
{
    public class FenviviaLoyaltyService : IDisposable
    {
        private const int PointsAccountId = 7;
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";

        private class Member
        {
            public string FirstName;
            public string LastName;
            public int[] Segments;
            public readonly Dictionary<int, decimal> Accounts = new Dictionary<int, decimal>();
        }

        private class Completed
        {
            public string CardId;
            public decimal Redeemed;
            public decimal Earned;
        }

        private class ItemPromotion
        {
            public string ItemCode;
            public string PromNumber;
            public string Description;
            public int RewardType;
            public int RewardCents;
        }

        private readonly Dictionary<string, Member> _members = new Dictionary<string, Member>();
        private readonly Dictionary<string, Completed> _completed = new Dictionary<string, Completed>();
        private readonly List<ItemPromotion> _promotions = new List<ItemPromotion>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _retailerId;
        private readonly int _pointsPerDollar;

        /// <summary>Starts the service on a free loopback port for this retailer; a completed order earns these points per whole dollar paid.</summary>
        public FenviviaLoyaltyService(string retailerId, int pointsPerDollar)
        {
            _retailerId = retailerId;
            _pointsPerDollar = pointsPerDollar;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            EndpointUrl = $"http://127.0.0.1:{port}/LpeGatewayWebService.asmx";
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string EndpointUrl { get; }

        /// <summary>A member of this card, with points (hundredths of a dollar), the segments it is in and other accounts (id, balance pairs).</summary>
        public void AddMember(string cardId, string firstName, string lastName, decimal points, int[] segments, params (int id, decimal balance)[] accounts)
        {
            var member = new Member { FirstName = firstName, LastName = lastName, Segments = segments };
            member.Accounts[PointsAccountId] = points;
            foreach (var (id, balance) in accounts)
            {
                member.Accounts[id] = balance;
            }

            lock (_members) _members[cardId] = member;
        }

        /// <summary>A promotion triggered by an item of the order, worth this many cents.</summary>
        public void AddPromotion(string itemCode, string promNumber, string description, int rewardType, int rewardCents)
        {
            lock (_members) _promotions.Add(new ItemPromotion { ItemCode = itemCode, PromNumber = promNumber, Description = description, RewardType = rewardType, RewardCents = rewardCents });
        }

        public decimal PointsOf(string cardId)
        {
            lock (_members) return _members[cardId].Accounts[PointsAccountId];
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
                catch (Exception)
                {
                    return;
                }

                int status = 200;
                XElement body;
                try
                {
                    string text;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        text = reader.ReadToEnd();
                    }

                    var message = XDocument.Parse(text).Descendants(Tempuri + "ProcessMessage").Elements().FirstOrDefault(e => e.Name.LocalName == "message");
                    if (message == null)
                    {
                        throw new InvalidOperationException("Only ProcessMessage with a message is served");
                    }

                    string answer;
                    lock (_members) answer = Handle(XElement.Parse(message.Value));
                    body = new XElement(Tempuri + "ProcessMessageResponse", new XElement(Tempuri + "ProcessMessageResult", answer));
                }
                catch (Exception ex)
                {
                    status = 500;
                    body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
                }

                var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
                var bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Handle(XElement loyaltyMessages)
        {
            var transaction = loyaltyMessages.Element("TransactionRequests").Element("TransactionRequest");
            var request = transaction.Element("Request");
            var response = new XElement("Response", new XAttribute("OfflineFlag", "0"));
            transaction.Add(response);

            var type = (int)transaction.Attribute("Type");
            if ((string)loyaltyMessages.Attribute("RetailerID") != _retailerId)
            {
                response.Add(new XAttribute("Code", "1"));
            }
            else if (type == 4)
            {
                var original = request.Element("VoidTransaction");
                var key = Key(original.Attribute("OriginalStoreID"), original.Attribute("OriginalPosID"), original.Attribute("OriginalTransactionID"));
                if (_completed.TryGetValue(key, out var completed))
                {
                    _members[completed.CardId].Accounts[PointsAccountId] += completed.Redeemed - completed.Earned;
                    _completed.Remove(key);
                }

                response.Add(new XAttribute("Code", completed == null ? "1" : "0"));
            }
            else
            {
                Price(loyaltyMessages, type, request, response);
            }

            return loyaltyMessages.ToString(SaveOptions.DisableFormatting);
        }

        private void Price(XElement loyaltyMessages, int type, XElement request, XElement response)
        {
            var cardId = (string)request.Element("MemberCard")?.Attribute("CardID");
            if (cardId == null || !_members.TryGetValue(cardId, out var member))
            {
                response.Add(new XAttribute("Code", "1"), new XElement("Loyalty", new XAttribute("Status", "1")));
                return;
            }

            var key = Key(loyaltyMessages.Attribute("StoreID"), loyaltyMessages.Attribute("PosID"), loyaltyMessages.Attribute("TransactionID"));
            if (type == 3 && _completed.ContainsKey(key))
            {
                response.Add(new XAttribute("Code", "1"));
                return;
            }

            var total = decimal.Parse((string)request.Element("Total").Attribute("TotalAmount"), CultureInfo.InvariantCulture);
            var asked = request.Element("UpdateMemberAccounts")?.Elements("UpdateMemberAccount")
                .Where(a => (int)a.Attribute("ID") == PointsAccountId).Sum(a => (decimal)a.Attribute("RdmValue")) ?? 0;
            var balance = member.Accounts[PointsAccountId];
            var maximum = Math.Min(balance, Math.Floor(total * 100));
            var redeemed = type == 1 ? 0 : Math.Min(asked, maximum);
            var earned = type == 1 ? 0 : Math.Floor(total - redeemed / 100) * _pointsPerDollar;
            if (type == 3)
            {
                member.Accounts[PointsAccountId] = balance - redeemed + earned;
                _completed[key] = new Completed { CardId = cardId, Redeemed = redeemed, Earned = earned };
            }

            var accounts = new XElement("Accounts");
            foreach (var account in member.Accounts)
            {
                var element = new XElement("Account", new XAttribute("ID", account.Key), new XAttribute("Balance", account.Value));
                if (account.Key == PointsAccountId)
                {
                    element.Add(new XAttribute("EarnValue", earned), new XAttribute("RdmValue", redeemed), new XAttribute("MaxRdmValue", maximum));
                }

                accounts.Add(element);
            }

            var itemCodes = request.Element("Items")?.Elements("Item").Select(i => (string)i.Attribute("ItemCode")).ToList() ?? new List<string>();
            var promotions = new XElement("Promotions");
            foreach (var promotion in _promotions.Where(p => itemCodes.Contains(p.ItemCode)))
            {
                promotions.Add(new XElement("Promotion", new XAttribute("PromNumber", promotion.PromNumber), new XAttribute("Description", promotion.Description),
                    new XAttribute("RewardType", promotion.RewardType), new XAttribute("RewardAmount", promotion.RewardCents)));
            }

            response.Add(new XAttribute("Code", "0"),
                new XElement("Loyalty", new XAttribute("Status", "0"), new XAttribute("FirstName", member.FirstName), new XAttribute("LastName", member.LastName),
                    new XElement("Segments", member.Segments.Select(s => new XElement("Segment", new XAttribute("ID", s)))), accounts),
                promotions);
        }

        private static string Key(XAttribute store, XAttribute pos, XAttribute transaction) =>
            $"{(long)store}|{(long)pos}|{(long)transaction}";

        public void Dispose() => _listener.Close();
    }
}
