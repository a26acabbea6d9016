/*
 * Empty request type that selects the authenticate handler; it carries no body.
 */
namespace InStoreFrontendService.Client.RequestHandlers
{
    public class AuthenticateRequest
    {
    }
}
