/*
 * Proxy host, port and credentials for AwsMessagingConfiguration, whose Clone copies all four
 * fields one by one; Port is zero when never assigned.
 */
namespace Syrator.Messaging.Sqs.Aws
{
    public class AwsProxyConfiguration
    {
        public string Host
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
        public int Port
        {
            get;
            set;
        }
        public string Username
        {
            get;
            set;
        }
    }
}
