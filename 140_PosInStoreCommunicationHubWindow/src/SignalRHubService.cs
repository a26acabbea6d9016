/*
 * Wraps the SignalR host as a Windows service. OnStart and OnStop log and delegate to Start and
 * Stop, which the console path in Program also calls directly. Start passes the configured hub URL
 * to the shared helper, which owns the running server handle. Dispose releases designer components
 * and then disposes and clears that handle.
 */
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using Pos.InStore.CommunicationHub.WindowsService.Configuration;

namespace Pos.InStore.CommunicationHub.WindowsService
{
    public interface IWindowsService
    {
        void Start(string[] args);
        void Stop();
    }

    public class SignalRHubService : ServiceBase, IWindowsService
    {
        private readonly SignalRHubServiceHelper _serviceHelper;
        private readonly ILogger<SignalRHubService> _logger;

        public SignalRHubService(ILogger<SignalRHubService> logger, SignalRHubServiceHelper serviceHelper)
        {
            // Sets ServiceName, which the service runtime uses to identify this service.
            InitializeComponent();
            _logger = logger;
            _serviceHelper = serviceHelper;
        }

        protected override void OnStart(string[] args)
        {
            _logger.LogInformation("Service started");
            Start(args);
        }

        protected override void OnStop()
        {
            _logger.LogInformation("Service stopped");
            Stop();
        }

        public void Stop()
        {
            _serviceHelper.Stop();
        }

        public void Start(string[] args)
        {
            // HubURL is null when the setting is missing; it is passed on unchanged.
            var url = ConfigurationValues.HubURL;
            _serviceHelper.Start(url);
            _logger.LogInformation($"SignalR server running on {url}");
        }

        /// <summary>
        /// Returns the first IPv4 address in the host's DNS entry, skipping IPv6 entries, and
        /// throws when none is found.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }

            throw new Exception("Local IP Address Not Found!");
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);

            // Runs on both dispose paths; nulling the handle makes a second Dispose skip it.
            if (_serviceHelper.SignalR != null)
            {
               _serviceHelper.SignalR.Dispose();
               _serviceHelper.SignalR = null;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "SignalRHubService";
        }
        #endregion
    }
}
