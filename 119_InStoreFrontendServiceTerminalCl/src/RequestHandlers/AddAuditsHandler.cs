using Pos.InStoreClientService.Message;
using RestSharp;
using System.Linq;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Posts every credit card and gift card audit in the request as a single collection to the
    /// location's audits path.
    /// </summary>
    public class AddAuditsHandler : VoidRequestHandler<AddAuditsRequest>
    {
        /// <summary>
        /// Api path that should be appended to the base uri
        /// </summary>
        public const string Path = "audits";

        /// <summary>
        /// Constructs the handler
        /// </summary>
        /// <param name="args">Arguments need to create a request handler</param>
        public AddAuditsHandler(TerminalRequestHandlerArgs<AddAuditsRequest> args)
            : base(args, Method.POST)
        {
        }

        /// <inheritdoc />
        protected override object GetBody()
        {
            // OfType splits the mixed audit list by runtime type, so an audit of any other type is
            // dropped and never sent.
            var creditCardAudits = Request.Audits.OfType<Pos.Auditing.CreditCardAudit>().Select(Mapper.Map<Syrator.InStoreFrontendService.Contracts.Audits.CreditCardAudit>).ToList();
            var giftCardAudits = Request.Audits.OfType<Pos.Auditing.GiftCardAudit>().Select(Mapper.Map<Syrator.InStoreFrontendService.Contracts.Audits.GiftCardAudit>).ToList();
            // Both lists are always set, possibly empty, so the server gets the same shape even
            // when one kind has no audits.
            var audits = new Syrator.InStoreFrontendService.Contracts.Audits.AuditCollection { CreditCardAudits = creditCardAudits, GiftCardAudits = giftCardAudits };

            return audits;
        }

        /// <inheritdoc />
        protected override string GetResource()
        {
            return GetLocationResource(Path);
        }
    }
}
