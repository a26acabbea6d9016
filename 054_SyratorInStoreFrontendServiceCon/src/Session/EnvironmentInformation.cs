/*
 * Connection and configuration settings for a client: queue connection strings, a service path and
 * port, gateway names, master and backup endpoints, an upgrade URL and feature flags.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    using System;
    using System.Collections.Generic;

    public class EnvironmentInformation
    {
        public EnvironmentInformation()
        {
            FeatureFlags = new Dictionary<string, FeatureFlag>();
        }

        /// <summary>
        /// A new instance starts with an empty map from the constructor. The map uses the default
        /// string comparer, so key lookup is case-sensitive, and each FeatureFlag also carries its
        /// own Name, which nothing here ties to its key.
        /// </summary>
        public Dictionary<string, FeatureFlag> FeatureFlags { get; set; }

        public string FromStoreQueueConnectionString { get; set; }

        public string InStoreFrontendServiceAuthorizationToken { get; set; }

        public string InStoreFrontendServicePath { get; set; }

        public int? InStoreFrontendServicePort { get; set; }

        public string InStoreGatewayConnectivityCheckPath { get; set; }

        public string InStoreGatewayDomainName { get; set; }

        public MasterConnectionDetails MasterConnectionDetails { get; set; }

        public string ToStoreQueueConnectionString { get; set; }

        public Uri UpgradeUrl { get; set; }

        public string ProxyServerPath { get; set; }

        public BackupEndpointDetails BackupEndpointDetails { get; set; }
    }
}
