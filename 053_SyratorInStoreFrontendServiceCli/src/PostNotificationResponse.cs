/*
 * Response with no members, so it carries no data beyond its type.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class PostNotificationResponse
    {
    }
}
