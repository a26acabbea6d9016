/*
 * Configures SignalR hosting in an OWIN app. Configuration stores the location id in
 * HubConfigurationValues, then registers the hub factory and maps the hub route. The global
 * connection and disconnect timeouts are set last.
 */
using System;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Tracing;
using Microsoft.Owin.Logging;
using Microsoft.Extensions.Logging;
using Owin;

namespace InStore.SignalR
{
    public class SignalRStartup
    {
        private readonly ILogger<InStoreHub> _hubLogger;

        public SignalRStartup(ILogger<SignalRStartup> logger, ILogger<InStoreHub> hubLogger)
        {
            _hubLogger = hubLogger;
        }

        public void Configuration(IAppBuilder app, string locationId)
        {
            HubConfigurationValues.LocationId = locationId;

            // The factory runs on every hub resolution, so each hub instance is new but all of
            // them share the injected logger.
            GlobalHost.DependencyResolver.Register(typeof(InStoreHub), () => {
                return new InStoreHub(_hubLogger);
            });
            var config = new HubConfiguration
            {
                EnableDetailedErrors = false,
                EnableJSONP = false
            };
            app.MapSignalR(config);

            GlobalHost.Configuration.ConnectionTimeout = System.TimeSpan.FromSeconds(10);
            GlobalHost.Configuration.DisconnectTimeout = System.TimeSpan.FromSeconds(6);
        }
    }
}
