/*
 * Empty subclass that returns results only through the inherited payload key and existence flag.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetPendingPublishPackagesResponse : PayloadReferenceResponse
    {
    }
}
