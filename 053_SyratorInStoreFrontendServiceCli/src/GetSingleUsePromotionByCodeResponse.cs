/*
 * Response whose nullable id lets a missing promotion be told apart from an id of zero.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetSingleUsePromotionByCodeResponse
    {
        public int? SingleUsePromotionId { get; set; }
    }
}
