namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Defines the interface for the ADSDK provider
    /// </summary>
    public interface IADSDKProvider
    {
        /// <summary>
        /// Exits the ADSDK.
        /// </summary>
        /// <param name="reqStr">The request</param>
        /// <returns>The response to exit ADSDK.</returns>
        string ExitADSDK(string reqStr);

        /// <summary>
        /// Initializes the ADSDK.
        /// </summary>
        /// <param name="reqStr">The request</param>
        /// <returns>The response to initialize ADSDK.</returns>
        string InitADSDK(string reqStr);

        /// <summary>
        /// Process the request with ADSDK.
        /// </summary>
        /// <param name="reqStr">The request</param>
        /// <returns>The response returned by the ADSDK.</returns>
        string ProcessRequest(string reqStr);
    }
}
