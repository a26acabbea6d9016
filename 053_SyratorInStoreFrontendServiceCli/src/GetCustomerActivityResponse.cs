/*
 * Adds nothing to PayloadReferenceResponse, so results arrive only as its payload key and
 * existence flag.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetCustomerActivityResponse : PayloadReferenceResponse
    {
    }
}
