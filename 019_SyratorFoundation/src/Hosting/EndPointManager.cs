/*
 * Builds the configured endpoints once at start-up, then passes connection on and off switches and
 * termination to every endpoint. Each endpoint's services are looked up by id in ServiceManager
 * and attached to it, with one log line per endpoint and per service.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Hosting
{
    internal static class EndPointManager
    {
        /// <summary>
        /// Filled by Initialize and emptied by Terminate.
        /// </summary>
        private static readonly List<EndPoint> EndPoints = new List<EndPoint>();

        internal static void AllowConnections(bool allow)
        {
            // Recorded before the endpoints are switched, so Host.Terminate can tell whether
            // connections still need to be disallowed.
            ConnectionsAllowed = allow;
            foreach (var endPoint in EndPoints)
            {
                endPoint.AllowConnections(allow);
            }
        }

        internal static void Initialize(List<HostEndPointSettings> settings, ILoggerFactory loggerFactory)
        {
            foreach (var eps in settings)
            {
                // Only IP endpoint settings produce an endpoint here.
                var niceEps = eps as HostIPEndPointSettings;

                EndPoint endPoint;
                if (niceEps != null)
                {
                    endPoint = InitializeIP(niceEps, loggerFactory);
                }
                else
                {
                    endPoint = null;
                }

                var logger = loggerFactory.CreateLogger(typeof(EndPointManager));
                logger.LogInformation($"EndPoint {endPoint.Id} listening on {endPoint.Address}");
                foreach (var serviceId in eps.Services)
                {
                    var service = ServiceManager.GetService(serviceId);
                    endPoint.Services.Add(service);
                    logger.LogInformation(service.Name + " service listening on " + endPoint.Address);
                }

                EndPoints.Add(endPoint);
            }
        }

        /// <summary>
        /// The endpoint is initialized, which loads any certificate and binds its socket, before it
        /// is returned; listening waits for AllowConnections(true).
        /// </summary>
        private static IPEndPoint InitializeIP(HostIPEndPointSettings settings, ILoggerFactory loggerFactory)
        {
            var endPoint = new IPEndPoint(settings.Id, settings.Address, settings.Port, settings.Security.Mode, settings.Security.Certificate, loggerFactory);
            endPoint.Initialize();
            return endPoint;
        }

        internal static void Terminate()
        {
            foreach (var endPoint in EndPoints)
            {
                endPoint.Terminate();
            }

            EndPoints.Clear();
        }

        internal static bool ConnectionsAllowed { get; private set; }
    }
}
