/*
 * Minimal pairing of a location's Guid id with its display name.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Groups
{
    public class LocationLookup
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
