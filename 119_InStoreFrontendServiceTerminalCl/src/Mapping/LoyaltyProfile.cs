/*
 * Configures AutoMapper maps between loyalty contract types and Pos loyalty types; most pairs rely
 * on matching member names, and the explicit rules cover renamed members, a list-to-dictionary
 * reshape and a time conversion.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.Loyalty;
using Syrator.InStoreFrontendService.Contracts.LoyaltyAwards;
using LoyaltyPlanActivity = Pos.Loyalty.LoyaltyPlanActivity;
using Pos.InStoreClientService.Message;
using System.Linq;
using PosLoyalty = Pos.Loyalty;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class LoyaltyProfile : Profile
    {
        public LoyaltyProfile()
        {
            // The alias makes the source the Pos type, so this map runs opposite to most others
            // here.
            CreateMap<LoyaltyPlanActivity, Syrator.InStoreFrontendService.Contracts.Loyalty.LoyaltyPlanActivity>();
            CreateMap<AddLoyaltyActivityRequest, LoyaltyActivity>();
            // EmployeeId is filled from a member with a different name, which name matching would
            // not find.
            CreateMap<RedeemLoyaltyAwardRequest, Syrator.InStoreFrontendService.Contracts.Loyalty.LoyaltyAwardRedemption>()
                .ForMember(
                dst => dst.EmployeeId,
                cfg => cfg.ResolveUsing(src => src.RedemptionEmployeeId));

            // Awards become a dictionary keyed by RewardId, with each award as the value; a
            // duplicate RewardId makes ToDictionary throw, and null Awards fails as well.
            CreateMap<LoyaltyActivitySummary, PosLoyalty.LoyaltyActivitySummary>()
                .ForMember(
                    dest => dest.Awards,
                    cfg => cfg.ResolveUsing(
                        src => src.Awards.ToDictionary(x => x.RewardId, y => y)));

            CreateMap<LoyaltyPlanSummary, PosLoyalty.LoyaltyPlanSummary>();
            CreateMap<LoyaltyAwardSummary, PosLoyalty.LoyaltyAwardSummary>();
            CreateMap<LoyaltyPlanGrant, PosLoyalty.LoyaltyPlanGrant>();
            // Time is turned into its UTC DateTime, so the offset is dropped and the instant kept.
            CreateMap<LoyaltyAward, Pos.LoyaltyAward>()
                .ForMember(dest => dest.RewardTime, cfg => cfg.MapFrom(src => src.Time.UtcDateTime));
            CreateMap<Syrator.InStoreFrontendService.Contracts.LoyaltyAwards.LoyaltyAwardRedemption, PosLoyalty.LoyaltyAwardRedemption>();
        }
    }
}
