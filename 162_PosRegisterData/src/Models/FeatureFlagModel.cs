using System;
using System.Collections.Generic;
using Pos.InStoreClientService.Data;

namespace Pos.Register.Data.Models
{
    /// <summary>
    /// For serializing and deserializing the feature flags list in the horizon local storage
    /// </summary>
    public class FeatureFlagModel
    {
        public List<FeatureFlag> FeatureFlags { get; set; }

        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// If the InStore currently does not have feature flags persisted, this is the default empty list this model will be constructed in
        /// </summary>
        public static FeatureFlagModel Default
        {
            get
            {
                // A new instance is made on every read so callers never share one mutable list;
                // DateTime.MinValue marks it older than any stored value.
                return new FeatureFlagModel(new List<FeatureFlag>(), DateTime.MinValue);
            }
        }

        public FeatureFlagModel(List<FeatureFlag> featureFlags, DateTime modifiedTime)
        {
            // A null list is rejected; use Default for an empty one.
            FeatureFlags = featureFlags ?? throw new ArgumentNullException(nameof(featureFlags));
            ModifiedTime = modifiedTime;
        }
    }
}
