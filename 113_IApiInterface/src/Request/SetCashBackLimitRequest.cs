/*
 * Sets cash-back limits per tender type for a session. Each amount and the tender count are
 * strings that TerminalRequestBase sends unchanged, and a tender left null is omitted from the
 * JSON rather than sent as zero.
 */
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "SetCashBackLimitRequest")]
    public class SetCashBackLimitRequest : TerminalRequestBase
    {
        public string SessionId { get; set; }
        public string TenderTypeCnt { get; set; }
        public string CreditAmount { get; set; }
        public string DebitAmount { get; set; }
        public string GiftAmount { get; set; }
        public string EBTFoodAmount { get; set; }
        public string EBTCashAmount { get; set; }
        public string CheckAmount { get; set; }
        public string PrepaidAmount { get; set; }
        public string FSAAmount { get; set; }
    }
}
