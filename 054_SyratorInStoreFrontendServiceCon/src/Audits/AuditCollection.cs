namespace Syrator.InStoreFrontendService.Contracts.Audits
{
    using System.Collections.Generic;

    /// <summary>
    /// The audits a terminal sends in one post, by kind.
    /// </summary>
    public class AuditCollection
    {
        public List<CreditCardAudit> CreditCardAudits { get; set; }

        public List<GiftCardAudit> GiftCardAudits { get; set; }
    }
}
