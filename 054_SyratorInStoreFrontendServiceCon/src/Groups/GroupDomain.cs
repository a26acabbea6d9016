/*
 * Describes a domain tied to a group id, with a location list, a LimitLocations flag, a clusivity
 * setting and a terminal id.
 */
namespace Syrator.InStoreFrontendService.Contracts.Groups
{
    using System;
    using System.Collections.Generic;

    public class GroupDomain
    {
        public GroupDomainLocationClusivity Clusivity { get; set; }

        public string CustomerPortalName { get; set; }

        public string Domain { get; set; }

        public Guid GroupId { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Starts empty; it is a list, so order is kept and duplicates are allowed, unlike
        /// Employee's location set.
        /// </summary>
        public List<Guid> LocationIds { get; set; } = new List<Guid>();

        public bool LimitLocations { get; set; }

        public int TerminalId { get; set; }
    }
}
