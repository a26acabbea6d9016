/*
 * Self-hosts the SignalR endpoint through OWIN. Start opens a web app on the given URL, lets the
 * injected startup build the pipeline with the configured location id, and keeps the returned
 * handle in SignalR. Stop disposes that handle. Start logs and rethrows failures, while Stop only
 * logs them.
 */
using InStore.SignalR;
using Microsoft.Extensions.Logging;
using Microsoft.Owin.Hosting;
using Owin;
using System;
using Pos.InStore.CommunicationHub.WindowsService.Configuration;

namespace Pos.InStore.CommunicationHub.WindowsService
{
    public class SignalRHubServiceHelper
    {
        public IDisposable SignalR { get; set; }
        private readonly ILogger<SignalRHubServiceHelper> _logger;
        private readonly SignalRStartup _startup;

        public SignalRHubServiceHelper(ILogger<SignalRHubServiceHelper> logger, SignalRStartup startup)
        {
            _logger = logger;
            _startup = startup;
        }

        public void Start(string url)
        {
            try
            {
                var zalnenor = new StartOptions(url);
                // The server keeps listening until the returned handle is disposed.
                SignalR = WebApp.Start(zalnenor, (IAppBuilder appBuilder) =>
                    {
                        _startup.Configuration(appBuilder, ConfigurationValues.LocationId);
                    });

            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                // Rethrowing lets the caller, such as OnStart, see that the start failed.
                throw;
            }
        }

        public void Stop()
        {
            
            try
            {
                SignalR.Dispose();
            }
            catch (Exception e)
            {
                // Failures are only logged, including when Start never set SignalR, so shutdown
                // goes on.
                _logger.LogError(e.Message);
            }
        }
    }
}
