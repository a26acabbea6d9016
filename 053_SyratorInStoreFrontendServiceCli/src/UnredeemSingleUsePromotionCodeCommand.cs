/*
 * Message that identifies a promotion by string code plus a location id.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UnredeemSingleUsePromotionCodeCommand
    {
        public string Code { get; set; }
        public Guid LocationId { get; set; }
    }
}
