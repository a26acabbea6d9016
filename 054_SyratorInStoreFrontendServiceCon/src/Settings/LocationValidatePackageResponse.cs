/*
 * Maps each package Guid to its status details, alongside a context; the map is null until
 * assigned.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    using System.Collections.Generic;

    public class LocationValidatePackageResponse
    {
        public CommonContext Context { get; set; }

        public Dictionary<System.Guid, PackageStatusDetails> Status { get; set; }
    }
}
