/*
 * Carries the business date, the group and the per-kind id lists that
 * ScheduledPackagePublishHandler fills from the settings-validation context before it creates a
 * publisher. The lists are assigned by reference, not copied.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System;
using System.Collections.Generic;

namespace Pos.Register.ChangesetPackages
{
    public class ScheduledPackagePublisherArgs
    {
        public DateTime BusinessDate { get; set; }
        public Guid GroupId { get; set; }
        public Guid LocationId { get; set; }

        public List<int> ImageIds { get; set; }
        public List<Guid> LocationIds { get; set; }
        public List<int> SoundIds { get; set; }
        public List<Guid> WebContentIds { get; set; }
    }
}
