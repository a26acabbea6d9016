/*
 * Setters matching IExternalConfigurationProvider's three getters: AWS credentials, data feed
 * configuration and feature flag.
 */
namespace Par.DalneTo.TerminalComponents
{
   interface IMutableExternalConfigurationProvider
   {
      void SetAwsCredentials(AwsCredentials credentials);

      void SetDataFeedConfiguration(DataFeedConfiguration configuration);

      void SetFeatureFlagValue(bool featureFlagValue);
   }
}
