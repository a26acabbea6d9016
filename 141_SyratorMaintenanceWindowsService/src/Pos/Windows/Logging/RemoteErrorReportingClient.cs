/*
 * Sends lists of critical errors to the in-store frontend service through a client fetched from a
 * provider, and returns the success flag the service reports.
 */
using System;
using System.Collections.Generic;
using Syrator.InStore.Logging.ErrorReporting;
using Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient;

namespace Pos.Windows.Logging
{
    public class RemoteErrorReportingClient : IRemoteErrorReportingClient
    {
        /// <summary>
        /// Only the provider is stored, not a client, so each report uses whatever client the
        /// provider returns at that moment.
        /// </summary>
        private readonly IInStoreFrontEndServiceClientProvider _inStoreFrontendServiceClientProvider;


        public RemoteErrorReportingClient(IInStoreFrontEndServiceClientProvider inStoreFrontendServiceClientProvider)
        {
            _inStoreFrontendServiceClientProvider = inStoreFrontendServiceClientProvider ?? throw new ArgumentNullException(nameof(inStoreFrontendServiceClientProvider));
        }

        /// <summary>
        /// Sends the critical errors to the in-store frontend service.
        /// </summary>
        /// <param name="errors">The errors.</param>
        /// <returns>Whether the service reported success.</returns>
        /// <exception cref="ArgumentException">No client is available.</exception>
        public bool ReportCriticalErrors(List<string> errors)
        {
            var client = _inStoreFrontendServiceClientProvider.Get(true);

            if (client == null)
            {
                // The exception message is the field name rather than a parameter name.
                throw new ArgumentException(nameof(_inStoreFrontendServiceClientProvider));
            }
            // Exceptions thrown by the service call are not caught here and reach the caller.
            return client.ReportCriticalErrors(errors).Success;
        }
    }
}
