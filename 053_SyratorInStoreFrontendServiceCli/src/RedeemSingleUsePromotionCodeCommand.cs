/*
 * Message that pairs a location id with a SingleUsePromotionCodeRedemption contract, which is null
 * by default.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.SingleUsePromotions;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class RedeemSingleUsePromotionCodeCommand
    {
        public Guid LocationId { get; set; }
        public SingleUsePromotionCodeRedemption SingleUsePromotionCodeRedemption { get; set; }
    }
}
