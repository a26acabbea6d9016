/*
 * Holds the upgrade service base URL, and Validate rejects a null or empty value by throwing a
 * ConfigurationException.
 */
using Syrator.Extensions.Configuration;

namespace Syrator.UpgradeService.Client
{
    public class UpgradeServiceClientOptions
    {
        public string UpgradeServiceUrl { get; set; }

        public void Validate()
        {
            if (string.IsNullOrEmpty(UpgradeServiceUrl))
            {
                throw new ConfigurationException("A value for UpgradeServiceUrl must be provided");
            }
        }
    }
}
