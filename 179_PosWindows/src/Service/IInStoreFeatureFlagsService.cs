using System;
using System.Collections.Generic;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Interface representing an instore feature flag service. This is used to abstract 
    /// the feature flag implementation from the rest of the POS application and its transitive dependencies.
    /// </summary>
    public interface IInStoreFeatureFlagsService
    {
        /// <summary>
        /// Event that gets invoked when the feature flags are updated.
        /// </summary>
        event EventHandler FeatureFlagsUpdated;

        /// <summary>
        /// Determines whether a feature is enabled.
        /// </summary>
        /// <param name="featureFlagName">Name of the feature flag.</param>
        /// <returns> <c>true</c> if a feature is enabled; otherwise, <c>false</c>.</returns>
        bool GetValue(string featureFlagName);

        /// <summary>
        /// All flags, keyed by name.
        /// </summary>
        IDictionary<string, FeatureFlag> GetAll();

        /// <summary>
        /// Refreshes the flags without waiting for the next scheduled refresh.
        /// </summary>
        void UpdateFeatureFlagsImmediately();
    }
}
