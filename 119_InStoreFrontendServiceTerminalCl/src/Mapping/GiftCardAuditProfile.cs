/*
 * Maps the register's gift card audit to the contract type. IncludeBase reuses the member
 * configuration already defined for the CardAudit base map.
 */
using AutoMapper;
using Pos.Auditing;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class GiftCardAuditProfile : Profile
    {
        public GiftCardAuditProfile()
        {
            CreateMap<GiftCardAudit, Syrator.InStoreFrontendService.Contracts.Audits.GiftCardAudit>()
                .IncludeBase<CardAudit, Syrator.InStoreFrontendService.Contracts.Audits.CardAudit>();
        }
    }
}
