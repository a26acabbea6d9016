namespace Syrator.InStoreFrontendService.Contracts.Audits
{
    using Pos.Auditing;

    /// <summary>
    /// A gift card transaction's audit.
    /// </summary>
    public class GiftCardAudit : CardAudit
    {
        public GiftCardAuditEventType EventType { get; set; }

        public GiftCardAuditResult Result { get; set; }
    }
}
