/*
 * Lookup of a promotion by string code within one location.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetSingleUsePromotionByCodeRequest
    {
        public string Code { get; set; }
        public Guid LocationId { get; set; }
    }
}
