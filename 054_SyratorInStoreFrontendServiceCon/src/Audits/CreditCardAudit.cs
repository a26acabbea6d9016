/*
 * Adds the cardholder name, card type, event type and result to the fields inherited from
 * CardAudit. The class is a plain data holder.
 */
namespace Syrator.InStoreFrontendService.Contracts.Audits
{
    using Pos.Auditing;
    using Syrator.Credit;

    /// <summary>
    /// A credit card transaction's audit.
    /// </summary>
    public class CreditCardAudit : CardAudit
    {
        public string CardHolderName { get; set; }

        public CardType CardType { get; set; }

        public CreditCardAuditEventType EventType { get; set; }

        public CreditCardAuditResult Result { get; set; }
    }
}
