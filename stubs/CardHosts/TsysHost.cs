// Stand-in for the TSYS gateway (an outside server): answers the XML card requests that
// Syrator.Credit.Tsys posts. Authorizations (AUTH) are run through a CardLedger; a partial
// approval answers code 2 with the granted amount, a decline a non-zero code; CANCEL voids by
// Transaction_ID. A request whose Device_ID and Transaction_Key don't match the terminal the
// host was set up with is refused.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Stubs.CardHosts
{
    public class TsysHost : LoopbackHttpHost
    {
        private readonly string _deviceId;
        private readonly string _transactionKey;

        public TsysHost(string deviceId, string transactionKey)
        {
            _deviceId = deviceId;
            _transactionKey = transactionKey;
        }

        public CardLedger Ledger { get; } = new CardLedger();

        protected override string Handle(string path, string body, out string contentType)
        {
            contentType = "text/xml";
            var request = XElement.Parse(body).Element("TransNox_API_Interface").Element("CardRQ");
            var device = request.Element("Device_Info");
            var transaction = new XElement(request.Element("Transaction_Info"));

            if ((string)device.Element("Device_ID") != _deviceId || (string)device.Element("Transaction_Key") != _transactionKey)
                return Reply(device, transaction, Status(1, "INVALID DEVICE OR KEY", null, null));

            var card = request.Element("Card_Info");
            switch ((string)transaction.Element("SubServiceCode"))
            {
                case "AUTH":
                {
                    var cents = (int)transaction.Element("Amount");
                    var expiration = (string)card?.Element("ExpirationDate");
                    DateTime? expiry = DateTime.TryParseExact(expiration, "yyyyMM", CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : (DateTime?)null;
                    var authorization = Ledger.Authorize((string)card?.Element("Number"), expiry, cents / 100m, out var reason);
                    if (authorization == null)
                        return Reply(device, transaction, Status(5, reason, null, null));

                    var granted = (int)(authorization.Amount * 100);
                    transaction.SetElementValue("Amount", granted);
                    transaction.SetElementValue("Transaction_ID", authorization.Reference);
                    var code = granted < cents ? 2 : 0;
                    return Reply(device, transaction, Status(code, code == 2 ? "PARTIAL APPROVAL" : "APPROVAL", authorization.AuthCode, authorization.Reference));
                }
                case "CANCEL":
                case "REVERSAL":
                {
                    var reference = (string)transaction.Element("Transaction_ID");
                    return Ledger.Void(reference)
                        ? Reply(device, transaction, Status(0, "APPROVAL", null, reference))
                        : Reply(device, transaction, Status(7, "CANNOT MODIFY", null, reference));
                }
                default:
                    return Reply(device, transaction, Status(6, "NOT SUPPORTED", null, null));
            }
        }

        private static XElement Status(int code, string message, string authCode, string reference)
        {
            var status = new XElement("Status", new XElement("Code", code), new XElement("Message", message));
            if (authCode != null)
                status.Add(new XElement("Auth_Code", authCode));
            if (reference != null)
                status.Add(new XElement("Reference_Number", reference));
            return status;
        }

        private static string Reply(XElement device, XElement transaction, XElement status)
        {
            var reply = new XElement("CardRS", status, new XElement(device), transaction);
            return new XElement("InfoNox_Interface", new XElement("TransNox_API_Interface", reply)).ToString(SaveOptions.DisableFormatting);
        }
    }
}
