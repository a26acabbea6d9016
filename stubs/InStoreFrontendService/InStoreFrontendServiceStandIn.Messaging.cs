// Stand-in for the In-Store Frontend Service (ISFS, 117/119), its messaging configuration and
// changesets: it serves the store queues' connection strings it was given (configuration/messaging,
// 054's MessagingConfiguration), the changesets it holds by id (changesets/{id}, 054's
// GetChangesetResponse: ChangesetXml, ValidationErrors), the location's pending publish packages
// (POST changesets/pendingPublishPackages, 054's GetPendingPublishPackagesResponse) and its node
// settings context (validateNodeSettingsContext, 054's GetValidateNodeSettingsContextResponse),
// 404 for what it does not hold; it keeps the location's publish and validate package responses
// posted to changesets/submitPublishPackageResponse and changesets/submitValidatePackageResponse.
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

            return 0;
        }
    }
}
