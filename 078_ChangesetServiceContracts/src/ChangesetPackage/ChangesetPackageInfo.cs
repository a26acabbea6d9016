/*
 * Pairs a changeset package with a Guid-keyed map of per-location status entries, which starts
 * empty.
 */
using System;
using System.Collections.Generic;

namespace ChangesetService.Contracts.ChangesetPackage
{
    public class ChangesetPackageInfo
    {
        public ChangesetPackage Package { get; set; }
        public Dictionary<Guid, ChangesetPackageLocationInfo> TargetLocationStatus { get; set; } = new Dictionary<Guid, ChangesetPackageLocationInfo>();
    }
}
