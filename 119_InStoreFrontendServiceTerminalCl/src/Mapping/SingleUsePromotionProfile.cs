/*
 * Maps a single-use promotion code redemption request onto the redemption contract by matching
 * member names.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.SingleUsePromotions;
using Pos.InStoreClientService.Message;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class SingleUsePromotionProfile : Profile
    {
        public SingleUsePromotionProfile()
        {
            CreateMap<RedeemSingleUsePromotionCodeRequest, SingleUsePromotionCodeRedemption>();
        }
    }
}
