/*
 * Registers two-way AutoMapper maps between Pos.Auditing.CardAudit and the contracts CardAudit,
 * carrying AccountType across as MerchantAccountType and back again.
 */
using AutoMapper;
using Syrator.Credit;
using Syrator.InStoreFrontendService.Contracts.Audits;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class CardAuditProfile : Profile
    {
        public CardAuditProfile()
        {
            CreateMap<Pos.Auditing.CardAudit, CardAudit>()
                .ForMember(dst => dst.MerchantAccountType, cfg => cfg.ResolveUsing(src => src.AccountType));
            CreateMap<CardAudit, Pos.Auditing.CardAudit>()
                .ForMember(dst => dst.AccountType, cfg => cfg.ResolveUsing(src => src.MerchantAccountType));
        }
    }
}
