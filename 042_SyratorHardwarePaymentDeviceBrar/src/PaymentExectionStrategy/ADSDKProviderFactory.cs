/*
 * Picks and builds the IADSDKProvider used to reach the ADSDK. Create asks GetExecutionType for a
 * mode: the simulator when the IsBraraVoEmulatorEnabled environment variable parses as true,
 * otherwise the Windows service mode when a service named TelbedorEnterpriseSDK is found,
 * otherwise DLL mode. A provider passed in by the caller is returned unchanged in DLL and service
 * modes, but the simulator mode builds a new instance every time. The logger factory, validation
 * helper and serializer go only to the service and simulator providers.
 */
using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
using Syrator.Hardware.PaymentDevice.BraraVo.Provider;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.ServiceProcess;

namespace Syrator.Hardware.PaymentDevice.BraraVo.PaymentExectionStrategy
{
    // handles creating the correct ADSDKProvider based on the execution type
    public class ADSDKProviderFactory : IADSDKProviderFactory
    {
        private const string EMULATOR_ENVIRONMENT = "IsBraraVoEmulatorEnabled";

        public IADSDKProvider Create(
            IADSDKProvider aDSDKProvider,
            ILoggerFactory loggerFactory,
            BraraVoValidationHelper braraVoValidationHelper,
            IRequestResponseSerializer requestResponseSerializer)
        {
            var braraVoExecutionType = GetExecutionType(loggerFactory);
            // An injected provider wins unless the simulator is on, so the emulator flag overrides
            // it; with a null provider the switch below builds one.
            if (aDSDKProvider != null && braraVoExecutionType != BraraVoExecutionType.Simulator)
            {
                return aDSDKProvider;
            }

            switch (braraVoExecutionType)
            {
                case BraraVoExecutionType.DLL:
                    return new ADSDKProvider();

                case BraraVoExecutionType.EXE:
                    return new ADSDKWindowsServiceProvider(loggerFactory, braraVoValidationHelper, requestResponseSerializer);

                case BraraVoExecutionType.Simulator:
                    return new ADSDKSimulatorProvider(loggerFactory, braraVoValidationHelper, requestResponseSerializer);

                default:
                    throw new InvalidOperationException("Payment device is not configured, execution failed in ADSDKProviderFactory");
            }
        }

        //method to get the execution type, first checks the emulator environment variable, then whether the windows service is installed.
        private BraraVoExecutionType GetExecutionType(ILoggerFactory loggerFactory)
        {
            var isEmulatorEnabled = false;
            // A missing or unparsable value such as "1" or "yes" leaves the flag false, since
            // bool.TryParse accepts only "true" or "false", in any letter case.
            if (bool.TryParse(Environment.GetEnvironmentVariable(EMULATOR_ENVIRONMENT), out var parsedEnvironment))
            {
                isEmulatorEnabled = parsedEnvironment;
            }

            if (isEmulatorEnabled)
            {
                return BraraVoExecutionType.Simulator;
            }

            // The service lookup runs only when the emulator is off.
            if (IsTelbedorWindowsServiceInstalled(loggerFactory))
            {
                return BraraVoExecutionType.EXE;
            }

            return BraraVoExecutionType.DLL;
        }

        private bool IsTelbedorWindowsServiceInstalled(ILoggerFactory loggerFactory)
        {
            var logger = loggerFactory.CreateLogger<ADSDKProviderFactory>();
            try
            {
                // Matching is on the exact, case-sensitive service name; the status is only
                // logged, so a stopped service still selects EXE mode.
                var telbedorWindowsService = ServiceController.GetServices().FirstOrDefault(sc => sc.ServiceName == "TelbedorEnterpriseSDK");

                if (telbedorWindowsService == null)
                {
                    logger.LogInformation("Telbedor windows service is not installed");
                    return false;
                }

                logger.LogInformation($"Telbedor windows service is {telbedorWindowsService.Status}");

                return true;
            }
            catch (Exception ex)
            {
                // Any failure to list services falls back to DLL mode instead of failing provider
                // creation.
                logger.LogError(ex,"Either Telbedor windows service is not installed or failed to find that, Dll mode will be used.");
                return false;
            }
        }
    }
}
