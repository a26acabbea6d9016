using InStoreFrontendService.Client.Services;

namespace Syrator.Maintenance.WindowsService.SecurityToken
{
    /// <summary>
    /// This interface enables tests to provide stub or mock factories that can return instances of IHmacRequestSigner implementations.
    /// </summary>
    public interface IHmacRequestSignerProvider
    {
        /// <summary>
        /// Returns an implementation of IHmacRequestSigner.
        /// </summary>
        /// <param name="initialSettings">
        /// Whether should use initial settings from IAppConfig`s <see cref="Interfaces.IAppConfig.JsonConfig"/>
        /// to be used as the initial Client Configurations values.
        /// </param>
        /// <returns>An instance of an IHmacRequestSigner.</returns>
        IHmacRequestSigner Get(bool initialSettings = true);
    }
}
