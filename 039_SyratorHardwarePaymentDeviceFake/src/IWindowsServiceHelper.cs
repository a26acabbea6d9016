namespace Syrator.Hardware.PaymentDevice.FakePay
{
    /// <summary>
    /// Windows service helper interface
    /// </summary>
    public interface IWindowsServiceHelper
    {
        /// <summary>
        /// Restarts windows service
        /// </summary>
        /// <param name="serviceName">service name</param>
        /// <returns>True if the service has been restarted otherwise False</returns>
        bool RestartWindowsService(string serviceName);

        /// <summary>
        /// Gets windows service status
        /// </summary>
        /// <param name="serviceName">service name</param>
        /// <returns>Current service status</returns>
        string GetServiceStatus(string serviceName);
    }
}
