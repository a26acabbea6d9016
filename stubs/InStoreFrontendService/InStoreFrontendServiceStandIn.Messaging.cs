// Stand-in for the In-Store Frontend Service (ISFS, 117/119), its messaging configuration and
// changesets: it serves the store queues' connection strings it was given (configuration/messaging,
// 054's MessagingConfiguration), the changesets it holds by id (changesets/{id}, 054's
// GetChangesetResponse: ChangesetXml, ValidationErrors), the location's pending publish packages
// (POST changesets/pendingPublishPackages, 054's GetPendingPublishPackagesResponse) and its node
// settings context (validateNodeSettingsContext, 054's GetValidateNodeSettingsContextResponse),
// 404 for what it does not hold; it keeps the location's publish and validate package responses
// posted to changesets/submitPublishPackageResponse and changesets/submitValidatePackageResponse.
// It serves the location's feature flags it was given (Configuration/FeatureFlags; 404 while it
// has none) and the location settings it holds by id (locationSettings/{id}), which
// locationSettings/{id}/promote makes the location's current ones (404 for an id it does not
// hold).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        /// <summary>The store queues' messaging configuration (FromStoreQueueConnectionString, ToStoreQueueConnectionString); null for none.</summary>
        public JObject MessagingConfiguration { get; set; }

        /// <summary>The changesets the service holds (ChangesetXml, ValidationErrors), by id.</summary>
        public ConcurrentDictionary<int, JObject> Changesets { get; } = new ConcurrentDictionary<int, JObject>();

        /// <summary>The location's pending publish packages (Packages, ...); null for none.</summary>
        public JObject PendingPublishPackages { get; set; }

        /// <summary>The location's node settings context (ImageIds, SoundIds, WebContentIds, LocationIds, GroupId); null for none.</summary>
        public JObject NodeSettingsContext { get; set; }

        /// <summary>Resource and body of each package response the location submitted, in order.</summary>
        public ConcurrentQueue<KeyValuePair<string, JObject>> PackageResponses { get; } = new ConcurrentQueue<KeyValuePair<string, JObject>>();

        /// <summary>The location's feature flags by name ({Name, Value} each); null for none.</summary>
        public JObject FeatureFlags { get; set; }

        /// <summary>The location settings the service holds by id: their version and XML (root "LocationSettings").</summary>
        public ConcurrentDictionary<Guid, KeyValuePair<int, string>> LocationSettingsById { get; } = new ConcurrentDictionary<Guid, KeyValuePair<int, string>>();

        private int HandleMessaging(HttpListenerRequest request, string resource, string body, ref object data)
        {
            if (resource == "configuration/messaging" && request.HttpMethod == "GET" && MessagingConfiguration != null)
            {
                data = MessagingConfiguration;
                return 200;
            }

            var changeset = Regex.Match(resource, @"^changesets/(\d+)$");
            if (changeset.Success && request.HttpMethod == "GET" && Changesets.TryGetValue(int.Parse(changeset.Groups[1].Value), out var found))
            {
                data = found;
                return 200;
            }

            if (resource == "changesets/pendingPublishPackages" && request.HttpMethod == "POST" && PendingPublishPackages != null)
            {
                data = PendingPublishPackages;
                return 200;
            }

            if (resource == "validateNodeSettingsContext" && request.HttpMethod == "GET" && NodeSettingsContext != null)
            {
                data = NodeSettingsContext;
                return 200;
            }

            if ((resource == "changesets/submitPublishPackageResponse" || resource == "changesets/submitValidatePackageResponse") && request.HttpMethod == "POST")
            {
                PackageResponses.Enqueue(new KeyValuePair<string, JObject>(resource, JObject.Parse(body)));
                return 200;
            }

            if (resource == "Configuration/FeatureFlags" && request.HttpMethod == "GET" && FeatureFlags != null)
            {
                data = FeatureFlags;
                return 200;
            }

            var settings = Regex.Match(resource, @"^locationSettings/([0-9a-fA-F-]{36})(/promote)?$");
            if (settings.Success && LocationSettingsById.TryGetValue(Guid.Parse(settings.Groups[1].Value), out var held))
            {
                if (settings.Groups[2].Success && request.HttpMethod == "POST")
                {
                    LocationSettingsXml = held.Value;
                    LocationSettingsVersion = held.Key;
                    return 200;
                }

                if (!settings.Groups[2].Success && request.HttpMethod == "GET")
                {
                    data = new
                    {
                        Id = Guid.Parse(settings.Groups[1].Value), ParentId = _groupId, GroupLocationName = LocationName, LocationSystemName = LocationName,
                        SettingsAreUpToDate = false, SettingsXml = held.Value, Version = held.Key,
                    };
                    return 200;
                }
            }

            return 0;
        }
    }
}
