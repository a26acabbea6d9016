/*
 * Contract for creating an authenticator on demand.
 */
namespace InStoreFrontendService.Client.Services
{
    public interface IInStoreFrontendServiceAuthenticatorFactory
    {
        IInStoreFrontendServiceAuthenticator CreateAuthenticator();
    }
}
