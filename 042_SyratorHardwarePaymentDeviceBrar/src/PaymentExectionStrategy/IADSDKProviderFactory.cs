using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.BraraVo.PaymentExectionStrategy
{
    /// <summary>
    /// Defines the factory creating the ADSDK provider for the execution type.
    /// </summary>
    public interface IADSDKProviderFactory
    {
        /// <summary>
        /// Creates the ADSDK provider.
        /// </summary>
        /// <param name="aDSDKProvider">An existing provider, returned unless the simulator is used.</param>
        /// <param name="loggerFactory">The logger factory.</param>
        /// <param name="braraVoValidationHelper">The validation helper.</param>
        /// <param name="requestResponseSerializer">The request and response serializer.</param>
        /// <returns>The ADSDK provider.</returns>
        IADSDKProvider Create(
            IADSDKProvider aDSDKProvider,
            ILoggerFactory loggerFactory,
            BraraVoValidationHelper braraVoValidationHelper,
            IRequestResponseSerializer requestResponseSerializer);
    }
}
