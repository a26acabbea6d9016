/*
 * Plain holder for a target string plus optional group and location id strings.
 */
namespace Syrator.FeatureFlags.Abstractions
{
    public class FeatureFlagTarget
    {
        public string GroupId { get; set; }

        public string LocationId { get; set; }

        public string Target { get; set; }
    }
}
