/*
 * Requests a frontend service token with no fields beyond the base request.
 */
namespace Pos.InStoreClientService.Message
{
    public class GetFrontendServiceSecurityTokenRequest : RequestBase
    {
        public GetFrontendServiceSecurityTokenRequest() : base() { }
    }
}
