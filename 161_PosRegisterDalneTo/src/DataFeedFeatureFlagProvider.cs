/*
 * Reads the single feature flag that switches publishing of order data to the data stream, through
 * the in-store feature flag service. Any exception from the service is logged and reported as
 * false, so callers see the flag as off rather than an error.
 */
using Microsoft.Extensions.Logging;
using Par.DalneTo.TerminalComponents;
using Pos.Windows.Service;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pos.Register.DalneTo
{
    internal class DataFeedFeatureFlagProvider : IDataFeedFeatureFlagProvider
    {
        private readonly IInStoreFeatureFlagsService _featureFlagService;
        private readonly ILogger<DataFeedFeatureFlagProvider> _logger;

        [ExcludeFromCodeCoverage]
        public DataFeedFeatureFlagProvider(IInStoreFeatureFlagsService featureFlagService, ILogger<DataFeedFeatureFlagProvider> logger)
        {
            _featureFlagService = featureFlagService ?? throw new ArgumentNullException(nameof(featureFlagService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool GetFeatureFlagValue()
        {
            try
            {
                // The flag name is fixed here, so changing it changes which flag this provider
                // reports.
                return _featureFlagService.GetValue("Register.PublishOrderDataToDataStream");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error retrieving feature flag value from the feature flag service.");
                return false;
            }
        }
    }
}
