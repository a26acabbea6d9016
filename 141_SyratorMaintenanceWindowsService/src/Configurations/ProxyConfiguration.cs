/*
 * Proxy host and port, copied into the AWS client configuration when present.
 */
namespace Syrator.Maintenance.WindowsService.Configurations
{
    public class ProxyConfiguration
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
