/*
 * Turns a FeatureFlagContext into a FeatureFlagTarget at the most specific level the context has.
 * Ids are written as upper-cased hyphenated Guid strings, and the target string joins group and
 * location with a slash, or is the literal Global when no ids are set.
 */
using System;

namespace Syrator.FeatureFlags.Abstractions
{
    public class FeatureFlagTargetBuilder
    {
        private const string GlobalTargetName = "Global";
        private const string Separator = "/";

        public FeatureFlagTarget CreateContextTarget(FeatureFlagContext context)
        {
            // Location is tested before group; IsLocationLevel requires both ids to have values,
            // so the .Value reads below cannot throw.
            if (context.IsLocationLevel)
            {
                return CreateLocationTarget(context.GroupId.Value, context.LocationId.Value);
            }
            else if (context.IsGroupLevel)
            {
                return CreateGroupTarget(context.GroupId.Value);
            }

            return CreateGlobalTarget();
        }

        /// <summary>
        /// Only Target is set; GroupId and LocationId stay null.
        /// </summary>
        private FeatureFlagTarget CreateGlobalTarget()
        {
            return new FeatureFlagTarget
            {
                Target = GlobalTargetName
            };
        }

        private FeatureFlagTarget CreateGroupTarget(Guid groupId)
        {
            return new FeatureFlagTarget
            {
                GroupId = groupId.ToString().ToUpper(),
                Target = $"{groupId}".ToUpper()
            };
        }

        /// <summary>
        /// For group 3f2a…e1 and location 7b9c…d4 the Target is 3F2A…E1/7B9C…D4, and the same
        /// upper-cased ids fill GroupId and LocationId.
        /// </summary>
        private FeatureFlagTarget CreateLocationTarget(Guid groupId, Guid locationId)
        {
            return new FeatureFlagTarget
            {
                GroupId = groupId.ToString().ToUpper(),
                LocationId = locationId.ToString().ToUpper(),
                Target = $"{groupId}{Separator}{locationId}".ToUpper()
            };
        }
    }
}
