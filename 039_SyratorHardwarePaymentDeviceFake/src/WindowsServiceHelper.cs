using System.ServiceProcess;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class WindowsServiceHelper : IWindowsServiceHelper
    {
        /// <summary>
        /// Returns false on any failure, such as an unknown service or missing rights, and true
        /// only once the service reports Running.
        /// </summary>
        public bool RestartWindowsService(string serviceName)
        {
            ServiceController serviceController = new ServiceController(serviceName);

            try
            {
                // Stop the service.
                if (serviceController.Status.Equals(ServiceControllerStatus.Running) ||
                    serviceController.Status.Equals(ServiceControllerStatus.StartPending) ||
                    serviceController.Status.Equals(ServiceControllerStatus.Paused) ||
                    serviceController.Status.Equals(ServiceControllerStatus.ContinuePending))
                {
                    // Only Running, StartPending, Paused or ContinuePending are stopped; when the
                    // service is already stopped the wait below returns straight away.
                    serviceController.Stop();
                }

                // Wait for the status to reach Stopped.
                serviceController.WaitForStatus(ServiceControllerStatus.Stopped);

                // Start the service.
                serviceController.Start();

                // Wait for the status to reach Running.
                serviceController.WaitForStatus(ServiceControllerStatus.Running);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public string GetServiceStatus(string serviceName)
        {
            ServiceController serviceController = new ServiceController(serviceName);

            return serviceController.Status.ToString();
        }
    }
}
