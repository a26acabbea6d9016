using Syrator.AuthorizationService.Client;

namespace Syrator.Maintenance.WindowsService.SecurityToken
{
    /// <summary>
    /// This interface enables tests to provide stub or mock factories that can return instances of ISecurityTokenProvider implementations.
    /// </summary>
    public interface ISecurityTokenProviderProvider
    {
        /// <summary>
        /// Returns an implementation of ISecurityTokenProvider.
        /// </summary>
        /// <param name="initialSettings">
        /// Whether should use initial settings from IAppConfig`s <see cref="Interfaces.IAppConfig.JsonConfig"/>
        /// to be used as the initial Client Configurations values.
        /// </param>
        /// <returns>An instance of an ISecurityTokenProvider.</returns>
        ISecurityTokenProvider Get(bool initialSettings = true);
    }
}
