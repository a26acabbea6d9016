/*
 * Forwards a batch of error strings to the terminal's frontend service and returns whether the
 * call succeeded. The service is resolved through the provider on each call, so a service created
 * after construction is still picked up.
 */
using System;
using System.Collections.Generic;
using Syrator.InStore.Logging.ErrorReporting;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Logging
{
    public class RemoteErrorReportingClient : IRemoteErrorReportingClient
    {
        private readonly ILogger<RemoteErrorReportingClient> _logger;
        private readonly Func<ITerminalInStoreFrontendService> _terminalIsfsServiceProvider;

        public RemoteErrorReportingClient(Func<ITerminalInStoreFrontendService> terminalIsfsServiceProvider, ILogger<RemoteErrorReportingClient> logger)
        {
            _terminalIsfsServiceProvider = terminalIsfsServiceProvider ?? throw new ArgumentNullException(nameof(terminalIsfsServiceProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(ILogger));
        }

        public bool ReportCriticalErrors(List<string> errors)
        {
            var terminalIsfsService = _terminalIsfsServiceProvider.Invoke();

            // A null service means there is no connection yet; nothing is sent, and returning
            // false lets the caller treat the batch as not reported.
            if (terminalIsfsService == null)
            {
                _logger.LogWarning("terminalIsfsService have not been initialized, ReportCriticalErrors is not executed.");
                return false;
            }

            return terminalIsfsService.ReportCriticalErrors(errors).Success;
        }
    }
}
