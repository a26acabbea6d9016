namespace Syrator.InStoreFrontendService.Contracts.Configuration
{
    /// <summary>
    /// The store queues' connection strings handed to a terminal.
    /// </summary>
    public class MessagingConfiguration
    {
        public string FromStoreQueueConnectionString { get; set; }

        public string ToStoreQueueConnectionString { get; set; }
    }
}
