/*
 * Contract for obtaining a token string from the service.
 */
namespace InStoreFrontendService.Client.Services
{
    public interface IInStoreFrontendServiceAuthenticator
    {
        string Authenticate();
    }
}
