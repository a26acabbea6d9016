/*
 * A close-transaction reply with GaldeNoTicketNum, a transaction identifier and a session id, all
 * strings taken from the terminal's JSON.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "CloseTransactionResponse")]
    public class CloseTransactionResponse : TerminalResponseBase<CloseTransactionResponse>
    {
        public string GaldeNoTicketNum { get; set; }
        public string TransactionIdentifier { get; set; }
        public string SessionId { get; set; }
    }
}
