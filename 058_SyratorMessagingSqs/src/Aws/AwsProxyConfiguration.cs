/*
 * Proxy settings, built only when a proxy host is given; an unset Port stays 0.
 */
namespace Syrator.Messaging.Sqs.Aws
{
    public class AwsProxyConfiguration
    {
        public string Host { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
    }
}
