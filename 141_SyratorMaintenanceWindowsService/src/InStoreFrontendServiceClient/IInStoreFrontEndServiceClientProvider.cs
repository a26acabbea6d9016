namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    /// <summary>
    /// This interface enables tests to provide stub or mock factories that can return instances of IInStoreFrontendServiceClient implementations.
    /// </summary>
    public interface IInStoreFrontEndServiceClientProvider
    {
        /// <summary>
        /// Returns an implementation of IInStoreFrontendServiceClient.
        /// </summary>
        /// <param name="initialSettings">
        /// Whether should use initial settings from IAppConfig`s <see cref="Interfaces.IAppConfig.JsonConfig"/>
        /// to be used as the initial Client Configurations values.
        /// </param>
        /// <returns>An instance of an IInStoreFrontendServiceClient.</returns>
        IInStoreFrontendServiceClient Get(bool initialSettings = true);
    }
}
