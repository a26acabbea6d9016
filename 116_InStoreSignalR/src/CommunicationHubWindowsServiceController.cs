/*
 * Drives a Windows service that is found by name through ServiceController. The constructor looks
 * the service up once, and LoadService caches the match so later calls skip the scan. Start and
 * Stop go through LoadService and refresh the status first. They act only when the service is not
 * already in the target state, then wait up to two seconds for it.
 */
using System;
using System.ServiceProcess;

namespace InStore.SignalR
{
    public class CommunicationHubWindowsServiceController : ICommunicationHubWindowsServiceController
    {
        private string _serviceName;

        public ServiceController CommunicationHubInstance { get; private set; }

        public bool IsServiceLoaded { get; set; } = false;

        public bool IsServiceRunning
        {
            get
            {
                // IsServiceRunning checks the cached flag only and does not retry the lookup.
                if (!IsServiceLoaded)
                    return false;
                // ServiceController caches Status, so without Refresh this would report the state
                // from the last query.
                CommunicationHubInstance.Refresh();
                return CommunicationHubInstance.Status == ServiceControllerStatus.Running;
            }
        }

        public CommunicationHubWindowsServiceController(string serviceName)
        {
            _serviceName = serviceName;
            LoadService();
        }

        public bool LoadService()
        {
            // IsServiceLoaded has a public setter, so setting it to false makes the next call scan
            // the services again.
            if (IsServiceLoaded)
                return IsServiceLoaded = true;

            foreach (ServiceController service in ServiceController.GetServices())
            {
                // We got the correct one!
                if (service.ServiceName == _serviceName)
                {
                    CommunicationHubInstance = service;
                    return IsServiceLoaded = true;
                }
            }
            // When no service matches, the instance is cleared so it is not left pointing at a
            // service from an earlier lookup.
            CommunicationHubInstance = null;
            return IsServiceLoaded = false;
        }

        public bool Start()
        {
            if (!LoadService())
            {
                // A missing service is reported by an exception, so Start and Stop only ever
                // return true.
                throw new Exception(_serviceName + " not loaded.");
            }

            try
            {
                CommunicationHubInstance.Refresh();

                if (CommunicationHubInstance.Status != ServiceControllerStatus.Running)
                {
                    CommunicationHubInstance.Start();
                    // WaitForStatus throws a timeout exception if Running is not reached within
                    // two seconds, and the rethrow below passes it to the caller.
                    CommunicationHubInstance.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 2));
                }
            }
            catch (Exception)
            {
                throw;
            }

            return true;
        }

        public bool Stop()
        {
            if (!LoadService())
            {
                throw new Exception(_serviceName + " not loaded.");
            }

            try
            {
                CommunicationHubInstance.Refresh();

                if (CommunicationHubInstance.Status != ServiceControllerStatus.Stopped)
                {
                    CommunicationHubInstance.Stop();
                    CommunicationHubInstance.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 2));
                }
            }
            catch (Exception)
            {
                throw;
            }
            
            return true;
        }
    }
}
