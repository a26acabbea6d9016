/*
 * A file id, a version and a host status that uses the aliased UpgradeStatus type.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    using System;
    using UpgradeStatus = Pos.State.Data.UpgradeStatus;

    public class UpgradeInfo
    {
        public Guid FileId { get; set; }

        public UpgradeStatus HostStatus { get; set; }

        public Version Version { get; set; }
    }
}
