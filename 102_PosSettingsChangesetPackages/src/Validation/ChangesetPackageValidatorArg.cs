/*
 * Input and output bag for ChangesetPackageValidator. DataSet is the live state checked for
 * immediate publish, LocationSettings and State are overwritten after each Validate, and
 * ProcessedChangesetIds starts empty.
 */
using System.Collections.Generic;
using Pos.State;

namespace Pos.Settings.ChangesetPackages.Validation
{
    public class ChangesetPackageValidatorArg
    {
        public DataSet DataSet { get; set; }
        public ILocationSettings LocationSettings { get; set; }
        public List<int> ImageIds { get; set; }
        public List<int> SoundIds { get; set; }
        public DataSet State { get; set; }
        public List<System.Guid> WebContentIds { get; set; }
        public List<System.Guid> LocationIds { get; set; }
        public HashSet<int> ProcessedChangesetIds { get; set; } = new HashSet<int>();
        public System.Guid GroupId { get; set; }
    }
}
