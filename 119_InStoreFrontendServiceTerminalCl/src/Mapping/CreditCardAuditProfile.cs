/*
 * Maps Pos credit card audits to the contract audit type, reusing the base card audit map for
 * shared members.
 */
using AutoMapper;
using Pos.Auditing;

namespace InStoreFrontendService.TerminalClient.Mapping
{
	public class CreditCardAuditProfile : Profile
	{
		public CreditCardAuditProfile()
		{
			CreateMap<CreditCardAudit, Syrator.InStoreFrontendService.Contracts.Audits.CreditCardAudit>()
				.IncludeBase<CardAudit, Syrator.InStoreFrontendService.Contracts.Audits.CardAudit>();
		}
	}
}
