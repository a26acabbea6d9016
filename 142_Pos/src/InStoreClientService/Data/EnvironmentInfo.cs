/*
 * Holds the environment settings a client receives at session start. Its own ISerialize methods
 * handle only UpgradeUrl. Every property marked SerializeIgnore is instead carried by
 * BeginSessionResult, which writes and reads those properties after this object. A setting added
 * here therefore needs matching steps in BeginSessionResult's Read and Write before it can travel.
 */
using Syrator.Foundation;
using Pos.InStoreTopology;
using System;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Data
{
    public class EnvironmentInfo : Syrator.Foundation.ISerialize
    {
        /// <summary>
        /// Keyed by flag name. BeginSessionResult rebuilds this dictionary with the default
        /// comparer, so lookups are case-sensitive.
        /// </summary>
        [SerializeIgnore]
        public Dictionary<string, FeatureFlag> FeatureFlags { get; set; }

        [SerializeIgnore]
        public string FromStoreQueueConnectionString { get; set; }
        [SerializeIgnore]
        public string InStoreFrontendServiceAuthorizationToken { get; set; }
        [SerializeIgnore]
        public string InStoreFrontendServicePath { get; set; }
        /// <summary>
        /// Nullable so that a missing port survives the round trip; BeginSessionResult writes it
        /// with WriteInt32Null.
        /// </summary>
        [SerializeIgnore]
        public int? InStoreFrontendServicePort { get; set; }
        [SerializeIgnore]
        public string InStoreGatewayConnectivityCheckPath { get; set; }
        [SerializeIgnore]
        public string InStoreGatewayDomainName { get; set; }
        [SerializeIgnore]
        public MasterConnectionDetails MasterConnectionDetails { get; set; }
        [SerializeIgnore]
        public string ProxyServerPath { get; set; }
        [SerializeIgnore]
        public string ToStoreQueueConnectionString { get; set; }
        public Uri UpgradeUrl { get; set; }
        [SerializeIgnore]
        public BackupEndpointDetails BackupEndpointDetails { get; set; }


        public EnvironmentInfo()
        {
        }

        /// <summary>
        /// The constructor takes no MasterConnectionDetails, so that property stays null unless it
        /// is set afterwards or read from the wire.
        /// </summary>
        public EnvironmentInfo(
            Uri upgradeUrl,
            string fromStoreQueueConnectionString,
            string toStoreQueueConnectionString,
            string inStoreGatewayDomainName,
            string inStoreGatewayConnectivityCheckPath,
            Dictionary<string, FeatureFlag> featureFlags,
            string inStoreFrontendServicePath,
            int? inStoreFrontendServicePort,
            string inStoreFrontendServiceAuthorizationToken,
            string proxyServerPath,
            BackupEndpointDetails backupEndpointDetails
        )
        {
            UpgradeUrl = upgradeUrl;
            FeatureFlags = featureFlags;
            InStoreFrontendServicePath = inStoreFrontendServicePath;
            InStoreFrontendServicePort = inStoreFrontendServicePort;
            InStoreFrontendServiceAuthorizationToken = inStoreFrontendServiceAuthorizationToken;
            FromStoreQueueConnectionString = fromStoreQueueConnectionString;
            ToStoreQueueConnectionString = toStoreQueueConnectionString;
            InStoreGatewayDomainName = inStoreGatewayDomainName;
            InStoreGatewayConnectivityCheckPath = inStoreGatewayConnectivityCheckPath;
            ProxyServerPath = proxyServerPath;
            BackupEndpointDetails = backupEndpointDetails;
        }

        /// <summary>
        /// Reads only the upgrade URL, through SerializeHelper. The other properties keep whatever
        /// BeginSessionResult assigns after this call.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            UpgradeUrl = SerializeHelper.ReadUri(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            SerializeHelper.WriteUri(writer, UpgradeUrl);
        }
    }
}
