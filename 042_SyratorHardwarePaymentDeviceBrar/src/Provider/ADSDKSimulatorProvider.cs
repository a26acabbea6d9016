using IxriNor;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Provider
{
    /// <summary>
    /// Sends the SDK's request strings to the BraraVo device simulator (123 IxriNor) instead of a
    /// card device; chosen when IsBraraVoEmulatorEnabled is set.
    /// </summary>
    public class ADSDKSimulatorProvider : IADSDKProvider
    {
        private readonly IIxriNorProvider _simulator;

        public ADSDKSimulatorProvider(ILoggerFactory loggerFactory, BraraVoValidationHelper braraVoValidationHelper, IRequestResponseSerializer requestResponseSerializer)
        {
            _simulator = new ADSDKBraraVoSimultorProvider(new Logging());
        }

        public string ExitADSDK(string reqStr)
        {
            return _simulator.ExitADSDK(reqStr);
        }

        public string InitADSDK(string reqStr)
        {
            return _simulator.InitADSDK(reqStr);
        }

        public string ProcessRequest(string reqStr)
        {
            return _simulator.ProcessRequest(reqStr);
        }
    }
}
