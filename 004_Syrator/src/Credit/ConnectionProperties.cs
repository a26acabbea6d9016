namespace Syrator.Credit
{
    /// <summary>
    /// The settings a processor needs to reach its host. Each processor has its own subclass;
    /// an integration hands its configuration over as JSON text.
    /// </summary>
    public class ConnectionProperties
    {
        public ConnectionProperties()
        {
        }

        public ConnectionProperties(string jsonSettings)
        {
            JsonSettings = jsonSettings;
        }

        /// <summary>
        /// The integration's configuration as given; null for the processors' own subclasses.
        /// </summary>
        public string JsonSettings { get; }
    }
}
