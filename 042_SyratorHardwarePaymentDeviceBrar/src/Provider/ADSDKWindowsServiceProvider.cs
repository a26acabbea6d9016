using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Provider
{
    /// <summary>
    /// Chosen when the card device's SDK runs as the Windows service "TelbedorEnterpriseSDK".
    /// That service and the way it is called are not in the sources, so every call is refused.
    /// </summary>
    public class ADSDKWindowsServiceProvider : IADSDKProvider
    {
        private readonly ILogger _logger;

        public ADSDKWindowsServiceProvider(ILoggerFactory loggerFactory, BraraVoValidationHelper braraVoValidationHelper, IRequestResponseSerializer requestResponseSerializer)
        {
            _logger = loggerFactory.CreateLogger<ADSDKWindowsServiceProvider>();
        }

        public string ExitADSDK(string reqStr)
        {
            return Refuse();
        }

        public string InitADSDK(string reqStr)
        {
            return Refuse();
        }

        public string ProcessRequest(string reqStr)
        {
            return Refuse();
        }

        private string Refuse()
        {
            _logger.LogError("The TelbedorEnterpriseSDK service is not available.");
            throw new NotSupportedException("The TelbedorEnterpriseSDK service is not available.");
        }
    }
}
