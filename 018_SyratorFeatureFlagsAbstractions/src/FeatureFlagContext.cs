/*
 * Describes the scope a flag is evaluated at: global with no ids, group with only a group id, or
 * location with both ids. The constructors never produce a location without a group and reject
 * Guid.Empty with ArgumentException, so exactly one of the three level properties is true.
 */
using System;

namespace Syrator.FeatureFlags.Abstractions
{
    public class FeatureFlagContext
    {
        public Guid? GroupId { get; }

        public bool IsGlobalLevel => !GroupId.HasValue && !LocationId.HasValue;

        public bool IsGroupLevel => GroupId.HasValue && !LocationId.HasValue;

        public bool IsLocationLevel => GroupId.HasValue && LocationId.HasValue;

        public Guid? LocationId { get; }

        /// <summary>
        /// Chains to the group constructor first, so the group id is checked and set before the
        /// location id is checked.
        /// </summary>
        public FeatureFlagContext(Guid groupId, Guid locationId) : this(groupId)
        {
            if (locationId == Guid.Empty)
            {
                throw new ArgumentException(nameof(locationId));
            }

            LocationId = locationId;
        }

        public FeatureFlagContext(Guid groupId)
        {
            if (groupId == Guid.Empty)
            {
                throw new ArgumentException(nameof(groupId));
            }

            GroupId = groupId;
        }

        public FeatureFlagContext()
        {
        }
    }
}
